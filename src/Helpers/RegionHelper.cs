/*
 * Maps a three-letter region code onto RegionEnum.
 */
namespace Pelberia.Mobile.Helpers
{
    public static class RegionHelper
    {
        public static RegionEnum GetEnumFromCode(string code)
        {
            switch (code)
            {
                case "MTL":
                    return RegionEnum.Montreal;
                case "OTT":
                    return RegionEnum.Ottawa;
                case "QUE":
                    return RegionEnum.Quebec;
                // Matching is exact and case-sensitive, so null, "mtl" or any unknown code gives
                // RegionEnum.None.
                default:
                    return RegionEnum.None;
            }
        }
    }
}
