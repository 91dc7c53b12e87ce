// 获取/验证短信验证码的用途
public enum VailNumType
{
	REGISTER,		// 注册
	CHANGEPASS,		// 忘记密码
	ACCOUNTBINDING,	// 游客绑定手机
}
