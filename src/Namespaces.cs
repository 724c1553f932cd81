// Namespaces that only using directives name (UIMgr.cs, GPGSMgr.cs); nothing is declared in them.
namespace Common.Protocol
{
}

namespace GameDataBundle
{
}
