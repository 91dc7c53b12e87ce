// ClubManager.cs 引用的命名空间（using Common;），文件里没有用到其中的类型
namespace Common
{
}
