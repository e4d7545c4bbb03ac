/*
 * Tests FileStore's XML saving and loading, plain and gzip, and its semicolon-separated text
 * output, on small ConfigurationPortation objects built by Portation. Failures are expected as
 * failed Results, not exceptions.
 */
using System.IO;
using System.Linq;
using NORBETRA.Portation;
using Xunit;

namespace Tests
{
    public class FileStoreTests
    {
        private static ConfigurationPortation Portation(params string[] values)
        {
            var portation = new ConfigurationPortation { Version = "1.2" };
            // Items get ids counting from 1 in argument order, so Portation("a", "b") holds 1:a
            // and 2:b.
            for (var i = 0; i < values.Length; i++)
                portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = i + 1, Value = values[i] });
            return portation;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SaveAndLoadGiveTheSameConfiguration(bool gzip)
        {
            var path = Path.GetTempFileName();
            // The same gzip flag has to be given to XmlDeserialize; the next test shows that a
            // plain file read as gzip fails.
            Assert.True(FileStore.Instance.XmlSerialize(Portation("a", "b", "c"), path, gzip).IsSuccess);

            var loaded = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path, gzip);

            Assert.True(loaded.IsSuccess);
            Assert.Equal("1.2", loaded.Value.Version);
            Assert.Equal(new[] { "1:a", "2:b", "3:c" }, loaded.Value.ConfigurationPortationItems.Select(x => x.Id + ":" + x.Value));
        }

        [Fact]
        public void LoadingAPlainFileAsGzipOrAMissingFileFails()
        {
            var path = Path.GetTempFileName();
            // Written without the gzip argument, which this test treats as plain XML.
            FileStore.Instance.XmlSerialize(Portation("a"), path);

            Assert.True(FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path, true).IsFailure);
            Assert.True(FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path + ".missing").IsFailure);
        }

        [Fact]
        public void SemiColonSeparatedWritesTheItems()
        {
            var path = Path.GetTempFileName();

            Assert.True(FileStore.Instance.SemiColonSeparated(Portation("a", "b"), path).IsSuccess);
            // Items are written as Id:Value joined by semicolons, with no trailing separator or
            // line break.
            Assert.Equal("1:a;2:b", File.ReadAllText(path));
        }

        [Fact]
        public void SemiColonSeparatedWithNoItemsSucceeds()
        {
            // An empty item list is expected to succeed, writing to a fresh temporary file.
            Assert.True(FileStore.Instance.SemiColonSeparated(Portation(), Path.GetTempFileName()).IsSuccess);
        }
    }
}
