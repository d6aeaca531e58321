namespace WelmeBex.Mobile.Applications.Diagnostics
{
    partial class DiagnosticReportSequencer
    {
        /// <summary>
        /// Records what went wrong with the module; the report lists it when its read ends.
        /// </summary>
        void SetErrorTextForModule(Module module, string errorText)
        {
            module.ErrorText = errorText;
        }
    }
}
