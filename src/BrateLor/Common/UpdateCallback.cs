/*
 * Enumerates three callback choices: update, fixed update and late update.
 */
namespace BrateLor.Common
{
    public enum UpdateCallback
    {
        update,
        fixedUpdate,
        lateUpdate
    }
}
