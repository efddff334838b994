/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Britevex.Sm_Images
{
    class OfficeToFlash
    {
        public OfficeToFlash()
        {
        }
    }
}
