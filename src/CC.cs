// PlayerAddRaiseV.cs 引用的命名空间（using CC;），文件里没有用到其中的类型
namespace CC
{
}
