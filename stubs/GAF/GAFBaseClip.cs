// Stand-in for GAF's GAFInternal.Core.GAFBaseClip: the base of the clip components, as the type
// that addTrigger callbacks receive. The playback lives in GAF.Core.GAFMovieClip.
namespace GAFInternal.Core
{
    public abstract class GAFBaseClip : GAFBehaviour
    {
    }
}
