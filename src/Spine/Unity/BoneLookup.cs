/*
 * Resolves a bone name to its BoneData by loading the asset's skeleton data, then searching it by
 * name.
 */
namespace Spine.Unity
{
    public class BoneLookup
    {
        public static BoneData GetBoneData(string boneName, SkeletonDataAsset skeletonDataAsset)
        {
            SkeletonData skeletonData = skeletonDataAsset.GetSkeletonData(true);
            return skeletonData.FindBone(boneName);
        }
    }
}
