using DalvaFen;
using NetworkLayer.Utilitaires;
using Xunit;

namespace NetworkLayer.Tests
{
    public class VNWURLTests
    {
        [Fact]
        public void DatabaseUrlFromServerGivesConnectionAndPrintsBack()
        {
            // BaseParams as the service hands it over (SGBDM.Replicateur_LoadUserInfos), empty password
            string text = "postgresql://postgres:@127.0.0.1:5433/polaris_test";
            VNWURL url = VNWURL.FromString(text);

            Assert.Equal("postgresql", url.Protocol);
            Assert.Equal("postgres", url.User);
            Assert.Equal("", url.Password);
            Assert.Equal("127.0.0.1", url.Host);
            Assert.Equal((ushort)5433, url.Port);
            Assert.Equal("polaris_test", url.Path);
            Assert.StartsWith("User Id=postgres;Password=;Host=127.0.0.1;Database=polaris_test;Port=5433;",
                StringSQL.CreateConnection(url).ConnectionString);

            Assert.Equal("postgresql://postgres@127.0.0.1:5433/polaris_test", url.ToString());
            VNWURL again = VNWURL.FromString(url.ToString());
            Assert.Equal(url.ToString(), again.ToString());
        }

        [Fact]
        public void EdgeCasesCallersRelyOn()
        {
            // ConnectionUtilisateur.Connect: host and port only, IPv6 given without brackets
            Assert.Equal("srv:3000", new VNWURL { Host = "srv", Port = 3000 }.ToString(false));
            Assert.Equal("[::1]:3000", new VNWURL { Host = "::1", Port = 3000 }.ToString(false));
            VNWURL v6 = VNWURL.FromString("[::1]:3000");
            Assert.Equal("::1", v6.Host);
            Assert.Equal((ushort)3000, v6.Port);

            // Polaris arguments fill the fields one by one; no port stays 0 (caller's default 3000)
            VNWURL args = new VNWURL { Host = "srv", User = "jean", Password = "p@ss:/w%" };
            Assert.Equal((ushort)0, args.Port);
            VNWURL back = VNWURL.FromString(args.ToString());
            Assert.Equal("jean", back.User);
            Assert.Equal("p@ss:/w%", back.Password);
            Assert.Equal("srv", back.Host);
            Assert.Equal("", back.Path);

            // Logs never show the password; ToString(false) leaves it out
            VNWURL ftp = VNWURL.FromString("pftp://u:secret@host:2121/out/");
            Assert.Equal("pftp://u:*****@host:2121/out/", ftp.ToSecureString());
            Assert.Equal("pftp://u@host:2121/out/", ftp.ToString(false));

            // A fresh URL is empty, not null: callers test Host != ""
            Assert.Equal("", new VNWURL().Host);
            Assert.Throws<System.FormatException>(() => VNWURL.FromString("host:port"));
        }
    }
}
