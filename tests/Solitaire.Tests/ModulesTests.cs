/*
 * Tests the player, resolution-settings and country modules against a temporary folder that
 * replaces the engine's app-data folder. xUnit makes a new class instance per test, so the
 * constructor creates a fresh folder and program and Dispose removes both afterwards. Each test
 * gets its modules from MakeModules, which sets up all three on the same folder and key. Calling
 * MakeModules a second time gives new module objects over files already written, which is how a
 * test models a later run of the program.
 */
using BrasaRix.Modules;
using Engine;
using Microsoft.Xna.Framework.Input;
using Xunit;
using IOFile = System.IO.File;

namespace Solitaire.Tests
{
    /// <summary>
    /// Players (UserManager, files AppData/Users), resolution settings (AppData/Settings.dat) and the
    /// country table, each through a Modules object as Program.SetupModules builds it.
    /// </summary>
    public class ModulesTests : IDisposable
    {
        /// <summary>
        /// Runs the base constructor with logs UI creation turned off, then overwrites the engine's
        /// _appDataFolder so every module file lands in the test's temporary folder.
        /// </summary>
        private sealed class TestProgram : Engine.Program
        {
            public TestProgram(string appDataFolder)
                : base(false, FolderLocation.LocalApplicationData, null, new global::Android.Content.Res.AssetManager(), LogsUICreationSetting.DontCreate)
            {
                _appDataFolder = appDataFolder;
            }
        }

        /// <summary>
        /// Type given to SetupUserManager as the player's extra data; the round-trip test checks
        /// that Wins survives a save and a load.
        /// </summary>
        public class Extra
        {
            public int Wins;
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so the folder exists before
        /// TestProgram is built over it.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("modulestests").FullName;
        private readonly TestProgram _program;
        /// <summary>
        /// One key for every module in a test, so files written through one MakeModules call can be
        /// read through the next; settings read with a different key load as null.
        /// </summary>
        private readonly Encryption _encryption = new Encryption("ModulesTestKey", true);

        public ModulesTests()
        {
            _program = new TestProgram(_folder);
        }

        /// <summary>
        /// The program is disposed before the folder is deleted, and the recursive delete also
        /// removes the Users folder and Settings.dat.
        /// </summary>
        public void Dispose()
        {
            _program.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// userFileVersion is the version the user manager writes and expects, so a test can write
        /// user files with one version and read them with another.
        /// </summary>
        private Modules MakeModules(float userFileVersion = 2f)
        {
            var modules = new Modules(_program, "Klondike", 1.5f, null);
            modules.SetupUserManager(userFileVersion, 2, _encryption, null, typeof(Extra), null, null, null, null, null, null, null);
            modules.SetupCountries();
            modules.SetupResolution(new Resolution.ModuleInfo
                {
                    ProgName = BrasaRix.Updater.ProgramName.Solitaire,
                    ProgType = BrasaRix.Updater.ProgramType.ExtraVersion1,
                    ProgMainVersion = 1.5f,
                    ProgResFileVersion = 3f,
                    PreferWindowedMode = true
                }, _encryption, null);
            return modules;
        }

        /// <summary>
        /// Builds the path of a player's file in the Users folder: .usn by default, or .sav for the
        /// save files the delete test writes by hand.
        /// </summary>
        private string UserFile(string name, string ext = ".usn") => Path.Combine(_folder, "Users", name + ext);

        [Fact]
        public void UserIsCreatedSavedLoadedAndDeleted()
        {
            UserManager users = MakeModules().UserManager;

            // CreateNewUser writes the player's file at once, which the next assertion checks.
            User alice = users.CreateNewUser("Alice", "Ali", "AU");
            Assert.NotNull(alice);
            Assert.True(IOFile.Exists(UserFile("Alice")));

            alice.RunCounter = 7;
            alice.ExtraData = new Extra { Wins = 3 };
            Assert.True(users.SaveUserToFile(alice, true));

            // The load gives back the country the player was created with and reports neither a
            // problem nor a new player, because the file matches the current version.
            Assert.True(users.LoadUser("Alice", null, false, out string country, out bool problem, out bool created, out User loaded));
            Assert.Equal("AU", country);
            Assert.False(problem);
            Assert.False(created);
            Assert.Equal("Ali", loaded.GetNameForDisplay());
            Assert.Equal(alice.UserId, loaded.UserId);
            Assert.Equal(7u, loaded.RunCounter);
            Assert.Equal(3, Assert.IsType<Extra>(loaded.ExtraData).Wins);

            Assert.True(users.DeleteUser("Alice", false));
            Assert.False(users.DoesUserFileExist("Alice"));
            // Once the file is deleted, loading the same name fails.
            Assert.False(users.LoadUser("Alice", null, true, out _, out _, out _, out _));
        }

        [Fact]
        public void UserFileOfAnotherVersionFailsUnlessNewUsersMayReplaceIt()
        {
            // Writes Bob's file with version 1, then sets up modules that expect version 2.
            Assert.NotNull(MakeModules(1f).UserManager.CreateNewUser("Bob", "Bob", "FR"));
            Modules modules = MakeModules(2f);

            // A file of another version does not load: the result is false, problem is set and no
            // user comes back.
            Assert.False(modules.UserManager.LoadUser("Bob", "Bob", false, out _, out bool problem, out _, out User user));
            Assert.True(problem);
            Assert.Null(user);

            // After this call, the same load replaces the unreadable file with a new player:
            // created is set, the country is the local one and the file version is 2.
            modules.UserManager.UserCreateNewIfCannotLoad();
            Assert.True(modules.UserManager.LoadUser("Bob", "Bob", false, out string country, out problem, out bool created, out user));
            Assert.False(problem);
            Assert.True(created);
            Assert.Equal(modules.Countries.GetLocalCountryCode(), country);
            Assert.Equal(2f, user.FileVersion);
        }

        [Fact]
        public void DeletingAUserLeavesUsersWhoseNamesStartTheSame()
        {
            UserManager users = MakeModules().UserManager;
            users.CreateNewUser("Bob", "Bob", "GB");
            users.CreateNewUser("Bobby", "Bobby", "GB");
            // A hand-made save file lets the test see whether DeleteUser also removes a player's
            // .sav.
            IOFile.WriteAllText(UserFile("Bob", ".sav"), "x");

            // Deleting Bob matches the whole name, so Bobby's file, whose name starts the same,
            // stays.
            Assert.True(users.DeleteUser("Bob", false));
            Assert.False(IOFile.Exists(UserFile("Bob")));
            Assert.False(IOFile.Exists(UserFile("Bob", ".sav")));
            Assert.True(IOFile.Exists(UserFile("Bobby")));

            IOFile.WriteAllText(UserFile("Bobby", ".sav"), "x");
            // With true, DeleteUser removes the .usn file but leaves the player's .sav file in
            // place.
            Assert.True(users.DeleteUser("Bobby", true));
            Assert.False(IOFile.Exists(UserFile("Bobby")));
            Assert.True(IOFile.Exists(UserFile("Bobby", ".sav")));
            // DeleteUser returns false for a name with no file.
            Assert.False(users.DeleteUser("Nobody", false));
        }

        /// <summary>
        /// Names pass with single inner spaces or hyphens; empty names, edge spaces or hyphens,
        /// double spaces, dots, four words and "Unset" fail. A 19-letter name passes, and only the
        /// 20-letter one fails with isTooLong set.
        /// </summary>
        [Theory]
        [InlineData("Ann", true, false)]
        [InlineData("Mary-Jo Lee", true, false)]
        [InlineData("", false, false)]
        [InlineData(" Ann", false, false)]
        [InlineData("Ann-", false, false)]
        [InlineData("A  B", false, false)]
        [InlineData("A.B", false, false)]
        [InlineData("a b c d", false, false)]
        [InlineData("Unset", false, false)]
        [InlineData("abcdefghijklmnopqrs", true, false)]
        [InlineData("abcdefghijklmnopqrst", false, true)]
        public void UserNamesAreChecked(string name, bool ok, bool tooLong)
        {
            Assert.Equal(ok, UserManager.IsUserNameOk(name, Account.USER_NAME_MAX_LEN, null, out bool isTooLong));
            Assert.Equal(tooLong, isTooLong);
        }

        [Fact]
        public void ResolutionSettingsAreWrittenAndReadBack()
        {
            Resolution resolution = MakeModules().Resolution;
            // A new folder has no Settings.dat, so LoadSettings returns false and keeps the
            // defaults: width 1024, height 768, windowed from PreferWindowedMode and version 3
            // from ProgResFileVersion.
            Assert.False(resolution.LoadSettings());
            Assert.Equal(1024, resolution.Settings.WW);
            Assert.Equal(768, resolution.Settings.FSH);
            Assert.True(resolution.Settings.Windowed);
            Assert.Equal(3f, resolution.Settings.Version);

            resolution.Settings.WW = 800;
            resolution.Settings.StartupRotationSettingMobile = Resolution.RotationSetting.ForcePortrait;
            // SetLastUserLoaded writes Settings.dat, and the file also holds the width and
            // rotation changes made just before.
            resolution.SetLastUserLoaded("Alice", true, true);
            Assert.True(IOFile.Exists(Path.Combine(_folder, "Settings.dat")));

            Resolution again = MakeModules().Resolution;
            // A new Resolution over the same folder reads back the changed width, the last player
            // and the rotation.
            Assert.True(again.LoadSettings());
            Assert.Equal(800, again.Settings.WW);
            Assert.Equal("Alice", again.Settings.LastUserLoaded);
            Assert.True(again.Settings.AlwaysLoadLastUser);
            Assert.Equal(Resolution.RotationSetting.ForcePortrait, again.Settings.StartupRotationSettingMobile);
            // LoadSettings leaves ProgramExitedOk false in memory, though the file still holds
            // true, as the next line checks.
            Assert.False(again.Settings.ProgramExitedOk);

            // The file keeps the clean exit flag; the activity reads it without a version check.
            Assert.True(Resolution.LoadSettingsFromFile(_folder, _encryption, null).Value.ProgramExitedOk);
            // Asking for version 4 when the file holds version 3 gives null, and so does reading
            // with another key.
            Assert.Null(Resolution.LoadSettingsFromFile(_folder, _encryption, 4f));
            Assert.Null(Resolution.LoadSettingsFromFile(_folder, new Encryption("OtherKey", true), null));
        }

        [Fact]
        public void CountriesAreLookedUpByNameCodeAndNumber()
        {
            // "UK" and "GB" both resolve: "UK" names England with number 60 by default, and
            // passing false gives EXTRA_UK_NUM instead. Unknown names give "??" and -1, and
            // NUM_COUNTRIES is past the table, so it has no name and no flag coordinates.
            Countries countries = MakeModules().Countries;
            Assert.Equal("FR", countries.GetCountryCodeFromName("France"));
            Assert.Equal("Japan", countries.GetCountryNameFromCode("JP"));
            Assert.Equal("England", countries.GetCountryNameFromCode("UK"));
            Assert.Equal("GB", countries.GetCountryCodeFromName("United Kingdom"));
            Assert.Equal(60, countries.GetCountryNumFromCode("UK"));
            Assert.Equal(Countries.EXTRA_UK_NUM, countries.GetCountryNumFromCode("UK", false));
            Assert.Equal("??", countries.GetCountryCodeFromName("Atlantis"));
            Assert.Equal(-1, countries.GetCountryNumFromName("Atlantis"));
            Assert.Equal("(Unknown Country)", countries.GetCountryName(Countries.NUM_COUNTRIES));

            Assert.True(countries.GetFlagTextureCoordinates(60, out TexCoords tcs));
            Assert.Equal(0.75f, tcs.TU1);
            Assert.Equal(0.1875f, tcs.TV1);
            Assert.False(countries.GetFlagTextureCoordinates(Countries.NUM_COUNTRIES, out _));
        }

        [Fact]
        public void ShiftedDigitsGiveTheUsKeyboardSigns()
        {
            string shifted = "";
            for (Keys k = Keys.D0; k <= Keys.D9; k++)
            {
                // Setting _currentKeyboardState directly makes GetCharacterForKey see Left Shift
                // held together with the digit, so D0 gives ')' and D1 gives '!'.
                _program._currentKeyboardState = new KeyboardState(Keys.LeftShift, k);
                shifted += _program.GetCharacterForKey(k, false);
            }
            Assert.Equal(")!@#$%^&*(", shifted);
        }
    }
}
