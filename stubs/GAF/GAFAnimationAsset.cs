// Stand-in for GAF's GAF.Assets.GAFAnimationAsset: there are no textures, so dropping them does nothing.
namespace GAF.Assets
{
    public class GAFAnimationAsset
    {
        public void dropLoadedTexturesReferences()
        {
        }
    }
}
