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
        GameObject go = new GameObject("Manager");
        go.SetActive(false);
        Core.ins = UnityPlayer.AddComponent<Core>(go);
        Core.ins.configs = new SystemConfigs { key = "k" };
        SystemPath paths = new SystemPath { apiUrl = "http://127.0.0.1:1" };

        string url = paths.GetApiFullUrl("/signIn?u={0}&p={1}&sign={2}", "a b", 7);

        Assert.Equal("http://127.0.0.1:1/signIn?u=a+b&p=7&sign=" + Core.MD5("a b7k"), url);
        Assert.Equal("http://127.0.0.1:1/getAmountList", paths.GetApiFullUrl("/getAmountList"));
    }
}
