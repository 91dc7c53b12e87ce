// UIGame.StyleAndEffects.cs 引用的命名空间（using GameDef;），文件里没有用到其中的类型
namespace GameDef
{
}
