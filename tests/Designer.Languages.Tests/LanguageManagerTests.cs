using System;
using System.Globalization;
using System.IO;
using Quaretix.ValleTra.Designer.Languages;
using Xunit;

namespace Designer.Languages.Tests
{
    public class LanguageManagerTests
    {
        /// <summary>The installed layout's Languages folder (dist/Languages beside Directory.Build.props).</summary>
        private static string InstalledLanguages()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Same root walk as the GUI tests; it throws NullReferenceException if
            // Directory.Build.props is never found.
            while (!File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "dist", "Languages");
        }

        private static LanguageManager Loaded()
        {
            LanguageManager manager = new LanguageManager();
            manager.LanguageDirectory = InstalledLanguages();
            manager.LoadLanguages();
            return manager;
        }

        [Fact]
        public void LoadsThePackSelectsItAndTranslates()
        {
            LanguageManager manager = Loaded();
            LanguageInfo changedTo = null;
            // The handler records the LanguageInfo carried by the change event.
            manager.OnLanguageChanged += (sender, e) => changedTo = e.ActiveLanguage;

            // Codes match regardless of case: "CS-cz" selects the cs-cz pack.
            Assert.True(manager.SelectLanguage("CS-cz"));
            // The event carries the same instance that becomes SelectedLanguage.
            Assert.Same(manager.SelectedLanguage, changedTo);
            Assert.Equal("#660", manager.GetString(660));

            // The group separator is read from the culture rather than typed, so the test follows
            // whatever character the runtime uses.
            string group = CultureInfo.GetCultureInfo("cs-CZ").NumberFormat.NumberGroupSeparator;
            Assert.Equal("1" + group + "234,5 kg", manager.FormatNumber(1234.5, "kg"));
            // The third argument fixes the decimals: 2.125 with 4 gives "2,1250".
            Assert.Equal("2,1250 kg", manager.FormatNumber(2.125, "kg", 4));
            // Int32.MinValue is not formatted as a number. It gives string #73, with or without
            // decimals.
            Assert.Equal("#73", manager.FormatNumber(Int32.MinValue, "kg"));
            Assert.Equal("#73", manager.FormatNumber(Int32.MinValue, "kg", 2));
            // The count fills {0} and a form index fills {1}: 1 gives 0, 3 gives 1, 5 gives 2.
            Assert.Equal("1 0|3 1|5 2", manager.FormatCountString("{0} {1}", 1) + "|" + manager.FormatCountString("{0} {1}", 3) + "|" + manager.FormatCountString("{0} {1}", 5));
        }

        [Fact]
        public void GetStringFailsUntilLoadedWithLanguagesAndSelected()
        {
            LanguageManager manager = new LanguageManager();
            // Never loaded: ENoLanguagesLoaded.
            Assert.Throws<ENoLanguagesLoaded>(() => manager.GetString(1));

            // A fresh, unique folder, so it holds no pack files.
            string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(empty);
            manager.LanguageDirectory = empty;
            manager.LoadLanguages();
            // Loaded from a folder without packs: ENoLanguagesAvailable, which SelectLanguage also
            // throws.
            Assert.Throws<ENoLanguagesAvailable>(() => manager.GetString(1));
            Assert.Throws<ENoLanguagesAvailable>(() => manager.SelectLanguage("cs-cz"));

            // Packs loaded but none selected: ENoLanguageSelected.
            Assert.Throws<ENoLanguageSelected>(() => Loaded().GetString(1));
        }

        [Fact]
        public void UnknownCodeKeepsTheSelectionAndAPackWithoutFlagGetsTheDefault()
        {
            LanguageManager manager = Loaded();
            manager.SelectLanguage("cs-cz");
            LanguageInfo selected = manager.SelectedLanguage;

            Assert.False(manager.SelectLanguage("xx-yy"));
            // A failed selection keeps the previous LanguageInfo instance.
            Assert.Same(selected, manager.SelectedLanguage);

            Assert.Null(selected.Instance.LanguageFlag);
            // The pack itself has no flag, but LanguageInfo still supplies one.
            Assert.NotNull(selected.LanguageFlag);
        }
    }
}
