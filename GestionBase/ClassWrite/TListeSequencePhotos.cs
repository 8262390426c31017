/*
 * Typed collection of TListeSequencePhoto items; all behavior comes from the generic base.
 */
namespace GestionBase.ClassWrite
{
    public class TListeSequencePhotos : TClassWrites<TListeSequencePhoto>
    {
    }
}
