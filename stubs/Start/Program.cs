// Stands in for the Android host: gives the app its data folder, creates the activity that the app
// launches and drives its OnCreate, as Android would. BaseActivity.OnCreate then creates
// Solitaire.Core.Program and runs it.
using Android.App;
using Android.OS;

System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.Create);
new Instrumentation().CallActivityOnCreate(new Solitaire.Android.SolActivity(), new Bundle());
