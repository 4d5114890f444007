/*
 * Callback signature that receives one Datum and returns nothing.
 */
namespace TALDANEX.CoordSystem
{
    public delegate void DatumChangedHandle(Datum datum);
}
