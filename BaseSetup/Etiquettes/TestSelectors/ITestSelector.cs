/*
 * Declares a selector contract that is initialised from a ProgressTraitment source, exposes a
 * read-only No_Test and raises change notifications.
 */
using TemplateObjet;

namespace BaseSetup.Etiquettes.TestSelectors
{
    /// <summary>
    /// Handlers receive the selector that raised the event.
    /// </summary>
    public delegate void ExampleChangedEventHandler(ITestSelector TestSelector);

    public interface ITestSelector
    {
        void InitExample(ProgressTraitment Source);
        
        void GoExample();
        
        
        string No_Test
        {
            get;
        }

        event ExampleChangedEventHandler ExampleChanged;
    }
}
