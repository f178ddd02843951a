/*
 * Tests FormMain's private OAuth members, reached through the Private helper, against the shared
 * stub server's accounts endpoint. A code scraped from the stub's sign-in page is exchanged for a
 * token. The tests check that the token lands in the application settings and is exposed as an
 * "&access_token=" URL fragment. Because the settings are a shared singleton, each test signs in
 * afresh before checking refresh or sign-out.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PicasaDownloader.Tests
{
    /// <summary>
    /// OAuth sign-in and sign-out against the accounts stand-in of the PicasaWeb stub.
    /// </summary>
    [Collection("stub")]
    public class SignInTests
    {
        private readonly StubServer server;

        /// <summary>
        /// xUnit injects the one StubServer built for the "stub" collection, so every test here
        /// uses the same stub process and base URL.
        /// </summary>
        public SignInTests(StubServer server)
        {
            this.server = server;
        }

        [Fact]
        public void CodeFromSignInPageSignsInOnceAndFeedUrlsCarryTheToken()
        {
            using (var form = new FormMain())
            {
                string code = CodeFromSignInPage();

                Assert.True((bool)Private.Call(form, "GetOauthToken", code));
                string token = Properties.Settings.Default.OauthAccessToken;
                Assert.False(string.IsNullOrEmpty(token));
                Assert.Equal("&access_token=" + token, Private.Property(form, "OauthAccessToken"));

                // A second exchange of the same code is asserted to fail, so the stub must accept
                // each code only once.
                Assert.False((bool)Private.Call(form, "GetOauthToken", code));
            }
        }

        [Fact]
        public void ExpiredTokenIsRefreshedWithTheRefreshToken()
        {
            using (var form = new FormMain())
            {
                Assert.True((bool)Private.Call(form, "GetOauthToken", CodeFromSignInPage()));
                string expired = Properties.Settings.Default.OauthAccessToken;
                // Backdating the expiry makes the next read of the OauthAccessToken property take
                // the refresh path, which must store a new token and a future expiry.
                Properties.Settings.Default.OauthTokenExpire = DateTime.Now.AddSeconds(-1);

                string fragment = (string)Private.Property(form, "OauthAccessToken");

                string fresh = Properties.Settings.Default.OauthAccessToken;
                Assert.NotEqual(expired, fresh);
                Assert.Equal("&access_token=" + fresh, fragment);
                Assert.True(Properties.Settings.Default.OauthTokenExpire > DateTime.Now);
            }
        }

        [Fact]
        public void SignOutClearsTheTokens()
        {
            using (var form = new FormMain())
            {
                Assert.True((bool)Private.Call(form, "GetOauthToken", CodeFromSignInPage()));
                var button = Private.Field<Button>(form, "btnLogin");
                // Sets the signed-in caption so the click takes the sign-out branch.
                button.Text = "注销";

                Private.Call(form, "btnLogin_Click", button, EventArgs.Empty);

                Assert.Equal("登录", button.Text);
                Assert.Equal(string.Empty, Properties.Settings.Default.OauthAccessToken);
                Assert.Equal(string.Empty, Properties.Settings.Default.OauthRefreshToken);
                Assert.Equal(string.Empty, Private.Property(form, "OauthAccessToken"));
            }
        }

        private string CodeFromSignInPage()
        {
            string page = new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(server.BaseUrl + "o/oauth2/auth");
            // If the page has no 32-hex-digit code, Groups[1].Value is an empty string.
            return Regex.Match(page, "<p>([0-9a-f]{32})</p>").Groups[1].Value;
        }
    }
}
