/*
 * Checks how SystemPath builds API URLs. Format arguments go in URL-encoded, and the sign is the
 * MD5 of the raw argument values followed by the configured key.
 */
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SigningTests
{
    [Fact]
    public void ApiUrlIsSignedWithMd5OfRawValuesAndKey()
    {
        // Core.ins is assigned directly, so GetApiFullUrl can read configs.key without starting a
        // lobby.
        GameObject go = new GameObject("Manager");
        go.SetActive(false);
        Core.ins = UnityPlayer.AddComponent<Core>(go);
        Core.ins.configs = new SystemConfigs { key = "k" };
        SystemPath paths = new SystemPath { apiUrl = "http://127.0.0.1:1" };

        // The space in "a b" is encoded as + in the URL, but the sign is computed from the raw
        // text.
        string url = paths.GetApiFullUrl("/signIn?u={0}&p={1}&sign={2}", "a b", 7);

        // The MD5 of "a b7k", worked out apart from the lobby.
        Assert.Equal("http://127.0.0.1:1/signIn?u=a+b&p=7&sign=3fe607e79560407bbac10710f07ccd4d", url);
        // With no arguments, the path is appended unchanged and no sign is added.
        Assert.Equal("http://127.0.0.1:1/getAmountList", paths.GetApiFullUrl("/getAmountList"));
    }
}
