// The pages and dialogs under test share one WinForms message loop and Application.OpenForms.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
