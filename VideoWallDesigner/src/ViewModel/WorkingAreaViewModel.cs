/*
 * Declares an internal class with no members, holding no state or behaviour.
 */
namespace VideoWallDesigner.ViewModel
{
    class WorkingAreaViewModel
    {
    }
}
