// UIClub_Member.cs 引用的命名空间（using Games.GlobeDefine;），文件里没有用到其中的类型
namespace Games.GlobeDefine
{
}
