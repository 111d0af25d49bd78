/*
 * Checks that About.GetCredits picks English or French credits from Application.systemLanguage and
 * puts the passed platform text on the second line.
 */
using UnityEngine;
using Xunit;

public class AboutTests
{
    [Fact]
    public void CreditsFollowTheSystemLanguage()
    {
        SystemLanguage saved = Application.systemLanguage;
        // The language is process-wide, so the finally block restores it even when an assertion
        // fails.
        try
        {
            Application.systemLanguage = SystemLanguage.English;
            string english = new About().GetCredits(" Android");
            Assert.StartsWith("VR Racing - Version 1.0\n Android\nVR Racing is a game designed by Syribex Games\n", english);

            Application.systemLanguage = SystemLanguage.French;
            // An empty platform string leaves the second line blank.
            string french = new About().GetCredits("");
            Assert.StartsWith("VR Racing - Version 1.0\n\nVR Racing est un jeu réalisé par Syribex Games\n", french);
            Assert.Contains("Tous droits réservés", french);
        }
        finally
        {
            Application.systemLanguage = saved;
        }
    }
}
