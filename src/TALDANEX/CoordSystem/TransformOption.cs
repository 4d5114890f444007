/*
 * Lists four conversion directions: projection versus geographic, and degree versus angle.
 */
namespace TALDANEX.CoordSystem
{
    public enum TransformOption
    {
        ProjectionToGeographic,
        GeographicToProjection,
        DegreeToAngle,
        AngleToDegree
    }
}
