// ProcGenSceneRoot.cs imports RALSADEX.Avatar, which holds no type of its own.
namespace RALSADEX.Avatar
{
}
