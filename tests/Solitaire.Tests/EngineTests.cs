/*
 * Checks the engine's Encryption, Languages, File, Compression and FourCharId, a ray-triangle
 * test, the clear colour and DuckCopyShallowSlow. xUnit makes a new instance for each test, so
 * each test gets its own temp subdirectory, which Dispose deletes with its contents. Languages is
 * static, so each language test writes its own English.txt and calls Languages.Exit in a finally
 * block. That resets it for later tests even when an assertion fails.
 */
using System.Text;
using Engine;
using Newtonsoft.Json;
using Xunit;
using File = Engine.File;

namespace Solitaire.Tests;

public class EngineTests : IDisposable
{
    /// <summary>
    /// CreateTempSubdirectory adds a random suffix to the prefix, so each instance gets a new
    /// folder.
    /// </summary>
    readonly string _dir = Directory.CreateTempSubdirectory("enginetests").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// A plain struct for reading and writing structs as bytes. Its size from GetStructureSize is
    /// what the encrypted size check uses.
    /// </summary>
    public struct Saved
    {
        public int Score;
        public short Moves;
        public byte Game;
    }

    /// <summary>
    /// A class with a string and an array for the JSON round trips.
    /// </summary>
    public class Settings
    {
        public string Name;
        public int[] Values;
    }

    // ---- Encryption

    [Fact]
    public void EncryptionRoundTripUsesFreshNonceAndNewFormatShiftsThePassword()
    {
        var enc = new Encryption("abcdef", false);
        byte[] plain = Encoding.UTF8.GetBytes("seventeen bytes!!");

        // Two encryptions of the same bytes differ, yet both decrypt, so each call uses a fresh
        // nonce. The output is always the plaintext length plus EXTRA_FILE_SIZE.
        byte[] a = enc.Encrypt(plain), b = enc.Encrypt(plain);
        Assert.Equal(plain.Length + Encryption.EXTRA_FILE_SIZE, a.Length);
        Assert.NotEqual(a, b);
        Assert.Equal(plain, enc.Decrypt(a));
        Assert.Equal(plain, enc.Decrypt(b));
        // The new format takes 2 off every password character.
        Assert.Equal(plain, new Encryption("cdefgh", true).Decrypt(a));
        // The text round trip through Base64 keeps non-ASCII characters.
        Assert.Equal("héllo", enc.DecodeTextFromBase64AndDecryptIt(enc.EncryptTextAndEncodeItToBase64("héllo", true), true));
    }

    [Fact]
    public void EncryptedFilesReadBackAndAWrongKeyDoesNot()
    {
        var enc = new Encryption("key1", false);
        var wrong = new Encryption("key2", false);
        string json = Path.Combine(_dir, "s.dat"), st = Path.Combine(_dir, "s.bin");

        Assert.True(enc.WriteJson(json, new Settings { Name = "Ann", Values = new[] { 1, 2 } }));
        Settings back = enc.ReadJson<Settings>(json, out bool ok);
        Assert.True(ok);
        Assert.Equal("Ann", back.Name);
        Assert.Equal(new[] { 1, 2 }, back.Values);
        // A wrong key reports failure through the out flag, not an exception.
        wrong.ReadJson<Settings>(json, out bool wrongOk);
        Assert.False(wrongOk);

        Assert.True(enc.WriteStruct(st, new Saved { Score = 1234, Moves = 56, Game = 7 }));
        Assert.True(enc.CheckEncryptedFileSizeOk(st, (uint)Utilities.GetStructureSize(new Saved())));
        Saved s = default;
        Assert.True(enc.ReadStruct(st, ref s));
        Assert.Equal((1234, (short)56, (byte)7), (s.Score, s.Moves, s.Game));
        Saved w = default;
        wrong.ReadStruct(st, ref w);
        // A wrong key does not bring back the saved score.
        Assert.NotEqual(1234, w.Score);
    }

    [Fact]
    public void CompressedEncryptedJsonRoundTrip()
    {
        var enc = new Encryption("key1", false);
        string f = Path.Combine(_dir, "c.dat");
        Assert.True(enc.WriteCompressedAndEncryptedJsonData(f, new Settings { Name = new string('x', 500) }));
        // 500 repeated characters end up in a file under 200 bytes, so the data is compressed
        // before it is written.
        Assert.True(new FileInfo(f).Length < 200);
        Assert.Equal(500, enc.ReadCompressedAndEncryptedJsonData<Settings>(f, out bool ok).Name.Length);
        Assert.True(ok);
        new Encryption("key2", false).ReadCompressedAndEncryptedJsonData<Settings>(f, out bool wrongOk);
        Assert.False(wrongOk);
    }

    // ---- Languages

    [Fact]
    public void LanguageFileIsParsedAndMissingTokensFallBack()
    {
        // The file has a ';' comment, a section header, '#' splitting a value into sub-texts
        // (Hello gives "Hi" and "There"), a '\n' escape that becomes a newline, '##' for a literal
        // '#', and a line with no '='. Spaces around '=' are trimmed.
        System.IO.File.WriteAllText(Path.Combine(_dir, "English.txt"),
            "; comment\n[Section]\nLanguage=English\nFlagCountryCode=GB\nHello = Hi#There\nTwoLines=One\\nTwo\nHash=A##B\nnoequals\n");
        try
        {
            Assert.True(Languages.Init(_dir));
            Languages.InitFinished();

            Assert.Equal("English", Languages.GetCurrentLanguageNameNative());
            Assert.Equal("GB", Languages.GetCurrentLanguageFlagCode());
            Assert.Equal("Hi", Languages.GetString("Hello").Text);
            Assert.Equal("There", Languages.GetString("Hello", 1).Text);
            Assert.Equal("One\nTwo", Languages.GetString("TwoLines").Text);
            Assert.Equal("A#B", Languages.GetString("Hash").Text);

            Assert.False(Languages.TokenExists("Missing"));
            Assert.Null(Languages.GetString("Missing"));
            // Sub-text 2 does not exist, so the result is null. LSE returns the given default when
            // the token is missing.
            Assert.Null(Languages.GetString("Hello", 2));
            Assert.Equal("default", Languages.LSE("Missing", "default").Text);
        }
        finally
        {
            Languages.Exit();
        }
    }

    [Fact]
    public void LanguageValueEndingInABackslashLoadsAndAnEscapedHashKeepsTheNextSubText()
    {
        // In the file, Path's value ends in a backslash that must not join the next line, so Hash
        // still loads. In A##B#C the '##' is a literal hash and the '#' a separator, so sub-text 1
        // is "C".
        System.IO.File.WriteAllText(Path.Combine(_dir, "English.txt"),
            "Language=English\nFlagCountryCode=GB\nPath=One\\nC:\\\nHash=A##B#C\n");
        try
        {
            Assert.True(Languages.Init(_dir));
            Languages.InitFinished();

            Assert.Equal("One\nC:\\", Languages.GetString("Path").Text);
            Assert.Equal("C", Languages.GetString("Hash", 1).Text);
        }
        finally
        {
            Languages.Exit();
        }
    }

    [Fact]
    public void LanguageWithoutANameLineIsListedUnderItsFileName()
    {
        // With no Language= line, the language is listed under its file name with a null native
        // name. A folder that does not exist makes Init return false.
        System.IO.File.WriteAllText(Path.Combine(_dir, "English.txt"), "FlagCountryCode=GB\nA=B\n");
        try
        {
            Assert.False(Languages.Init(Path.Combine(_dir, "none")));
            Assert.True(Languages.Init(_dir));
            Assert.Equal(1, Languages.GetNumberOfLanguages());
            Assert.Equal("English", Languages.GetLanguageNameInEnglish(0));
            Assert.Null(Languages.GetLanguageNameNative(0));
            Assert.Equal("GB", Languages.GetLanguageCountryFlagCode(0));
        }
        finally
        {
            Languages.Exit();
        }
    }

    // ---- File and compression

    [Fact]
    public void FileRoundTrips()
    {
        string bytes = Path.Combine(_dir, "b.bin"), json = Path.Combine(_dir, "j.json");
        // The same helpers write and read raw bytes, JSON and structs as bytes, then delete the
        // file.
        Assert.True(File.WriteBytesToFile(bytes, new byte[] { 1, 2, 3 }));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(bytes));
        Assert.Equal(3, File.GetFileSize(bytes));

        Assert.True(File.WriteJsonToFile(json, new Settings { Name = "Bo" }));
        Assert.Equal("Bo", File.ReadJsonFromFile<Settings>(json, out bool ok).Name);
        Assert.True(ok);

        Assert.True(File.WriteStructAsBytesToFile(bytes, new Saved { Score = -9, Moves = 3 }));
        Saved s = default;
        Assert.True(File.ReadStructFromFile(bytes, ref s));
        Assert.Equal((-9, (short)3), (s.Score, s.Moves));

        Assert.True(File.Delete(bytes));
        Assert.False(File.Exists(bytes));
        // A path under Content/ is refused for writing.
        Assert.False(File.WriteJsonToFile("Content/x.json", new Settings()));
    }

    [Fact]
    public void CompressionRoundTripsAndAWrongCipherDoesNot()
    {
        // Forty repeats of the same phrase compress to fewer bytes than the input.
        byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("card game ", 40)) + "tail");
        Assert.True(Compression.CompressData(data).Length < data.Length);
        Assert.Equal(data, Compression.UncompressData(Compression.CompressData(data)));

        // The URL-friendly Base64 has no '+' or '/'. A wrong cipher decodes to different bytes
        // instead of throwing, and an empty cipher gives null.
        string code = Compression.EncryptCompressAndEncodeToBase64Data("cipher99", data);
        Assert.DoesNotContain('+', code);
        Assert.DoesNotContain('/', code);
        Assert.Equal(data, Compression.DecodeDataFromBase64UncompressItAndDecrpytIt("cipher99", code));
        Assert.NotEqual(data, Compression.DecodeDataFromBase64UncompressItAndDecrpytIt("cipher00", code));

        Assert.Equal("hi there", Compression.DecodeStringFromUrlFriendlyBase64Text(Compression.EncodeStringToWebFriendlyBase64Text("hi there")));
        Assert.Null(Compression.EncryptCompressAndEncodeToBase64Data("", data));
        // Worked example: "ab-1l c-d" is upper-cased and its dash and space dropped, and both '1'
        // and 'l' become 'I', giving "ABIICD".
        Assert.Equal("ABIICD", Compression.TrimBase32String("ab-1l c-d"));
    }

    // ---- FourCharId

    [Fact]
    public void FourCharIdConvertsBothWaysAndRejectsBadText()
    {
        // The first character goes into the high byte: 'M' is 0x4D, followed by 'A', 'I' and 'N'.
        var id = new FourCharId("MAIN");
        Assert.Equal("MAIN", id.ToString());
        Assert.Equal(0x4D41494Eu, (uint)id);
        Assert.Equal(id, (FourCharId)0x4D41494Eu);
        Assert.Equal("ABCD", new FourCharId(0x41424344).ToString());

        // Three characters are not a valid id, nor is the "(not set)" text that NotSet prints. A
        // zero byte inside the value is invalid.
        Assert.False(new FourCharId("ABC").IsSet());
        Assert.False(new FourCharId("(not set)").IsSet());
        Assert.Equal("(not set)", FourCharId.NotSet.ToString());
        Assert.False(FourCharId.IsValid(0x41004344));

        // Json.NET writes and reads a FourCharId as its four-character string.
        Assert.Equal("\"uSEL\"", JsonConvert.SerializeObject(new FourCharId("uSEL")));
        Assert.Equal(new FourCharId("uSEL"), JsonConvert.DeserializeObject<FourCharId>("\"uSEL\""));
    }

    // ---- Out values and copies

    [Fact]
    public void RayTriangleDistanceAndClearColourReachTheCaller()
    {
        var v1 = new Microsoft.Xna.Framework.Vector3(-1, -1, 0);
        var v2 = new Microsoft.Xna.Framework.Vector3(1, -1, 0);
        var v3 = new Microsoft.Xna.Framework.Vector3(0, 1, 0);
        // The ray starts at z = -5 and moves along +z with unit length, so it meets the triangle
        // in the z = 0 plane at t = 5.
        Assert.True(Engine.Math.DoesLineIntersectTriangle(new(0, 0, -5), new(0, 0, 1), v1, v2, v3, out float t, out _, out _));
        Assert.Equal(5f, t, 3);

        // No constructor runs, so there is no graphics device; the clear colour is only stored and
        // read back, to within 0.01.
        var graphics = (Graphics)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Graphics));
        graphics.SetClearColour(0.2f, 0.4f, 0.6f);
        graphics.GetClearColour(out float r, out float g, out float b);
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f }, new[] { r, g, b }, (x, y) => System.Math.Abs(x - y) < 0.01f);
    }

    /// <summary>
    /// One member of each kind. A copy must skip the get-only, computed and indexer members without
    /// throwing and still reach After, which comes after them.
    /// </summary>
    public class Copied
    {
        public int Field;
        public int Before { get; set; }
        public int GetOnly { get; } = 1;
        public int Computed => Field * 2;
        public int this[int i] => i;
        public string After { get; set; }
    }

    [Fact]
    public void DuckCopySkipsGetOnlyComputedAndIndexerProperties()
    {
        var dst = new Copied();
        dst.DuckCopyShallowSlow(new Copied { Field = 3, Before = 4, After = "x" });
        Assert.Equal((3, 4, "x"), (dst.Field, dst.Before, dst.After));
    }
}
