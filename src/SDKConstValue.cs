/// <summary>
/// Keys and result values of the platform SDK's JSON answers (ZSDK reads data[z_rs] and compares it
/// with the others).
/// </summary>
public static class SDKConstValue
{
	// 结果字段名
	public const string z_rs = "rs";

	// 成功
	public const string z_succ = "succ";

	// 登录
	public const string z_conferred_login = "conferred_login";				// 账号被封禁
	public const string z_register_over_count = "register_over_count";		// 今日注册次数已达上限
	public const string z_login_with_no_persion = "login_with_no_persion";	// 账号不存在
	public const string z_login_with_error_pwd = "login_with_error_pwd";	// 密码错误
	public const string z_login_info_faild = "login_info_faild";			// 登录失败
	public const string z_message_close = "message_close";					// 该地区未开放
	public const string z_visitor_create_faild = "visitor_create_faild";	// 游客创建失败
	public const string z_visitor_login_faild = "visitor_login_faild";		// 游客登录失败
	public const string z_visitor_bind_by_other = "visitor_bind_by_other";	// 游客已绑定手机号

	// 验证码
	public const string z_mobile_use_error = "mobile_use_error";			// 手机号已注册/未注册/已绑定
	public const string z_send_valid_just_go = "send_valid_just_go";		// 获取太频繁
	public const string z_create_vaildnum_faild = "create_vaildnum_faild";	// 创建验证码失败
	public const string z_number_prohibit_use = "number_prohibit_use";		// 号段被禁用
	public const string z_error_vaildnum = "error_vaildnum";				// 验证码错误
	public const string z_vaildnum_over_time = "vaildnum_over_time";		// 验证码已失效

	// 绑定
	public const string z_bind_by_other = "bind_by_other";					// 手机号已被绑定
	public const string z_bind_faild = "bind_faild";						// 绑定失败
}
