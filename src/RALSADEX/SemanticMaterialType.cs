/*
 * Lists surface material kinds with explicit values 0 to 11, with undefined as 12, the highest
 * value.
 */
namespace RALSADEX
{
    #region ENUMS
    public enum SemanticMaterialType
    {
        Ceramic = 0,
        Concrete = 1,
        Wood = 2,
        Plastic = 3,
        Metal = 4,
        Stone = 5,
        Fabric = 6,
        Leather = 7,
        Rubber = 8,
        Paper = 9,
        Organic = 10,
        Glass = 11,
        undefined = 12
    };
    #endregion
}
