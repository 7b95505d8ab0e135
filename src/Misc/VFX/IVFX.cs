/*
 * Declares the call that gives a visual effect back.
 */
namespace Misc.VFX
{
    public interface IVFX
    {
        void Release();
    }
}
