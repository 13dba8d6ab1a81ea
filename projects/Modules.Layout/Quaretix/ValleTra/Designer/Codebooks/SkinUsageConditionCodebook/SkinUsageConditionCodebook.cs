using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Codebooks.SkinUsageConditionCodebook
{
    /// <summary>
    /// The conditions under which the profile uses the skin.
    /// </summary>
    public class SkinUsageConditionCodebook : BaseCodebook
    {
        public Quaretix.ValleTra.LayoutModule.LayoutModule LayoutModule;
        public Skin Skin;
        public Profile Profile;

        public override void PrepareData()
        {
            SkinUsageConditionCollection conditions = new SkinUsageConditionCollection(Infrastructure.BusinessCore, "SkinUsageConditions", Skin);
            conditions.ManuallyFilled = true;
            for (int i = 0; Skin != null && i < Skin.AllSkinUsageConditions.Count; i++)
                if (Skin.AllSkinUsageConditions[i].Profile.IDProfile == Profile.IDProfile)
                    conditions.Add(Skin.AllSkinUsageConditions[i]);
            DataCollection = new SortedCollection(conditions);
        }
    }
}
