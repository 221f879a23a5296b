/*
 * Drives the menu scene and the menu's helper components. These cover the language save file and
 * its localized title, seed entry and random room placement in the game scene, the panel buttons,
 * returning to the menu, and the internet and version checks. LoadMenu registers the scenes and
 * loads Menu, and TypeSeed builds on it to enter a seed and hand back the generator. Network
 * checks run against a local HttpListener from Serve, on a port picked by FreePort.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Build;

public class MenuTests : World
{
    /// <summary>
    /// LoadScene completes on the following frame, so the single step is what makes the menu's
    /// objects findable.
    /// </summary>
    static void LoadMenu()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
    }

    [Fact]
    public void SwapLangWritesTheLanguageAndLocalizationShowsIt()
    {
        // Seeds the save with language 0 and maxLang 1 before the menu loads, so the menu starts
        // from a known language.
        string file = Application.streamingAssetsPath + "/Save.json";
        File.WriteAllText(file, "{\"language\":0,\"maxLang\":1}");
        LoadMenu();
        // A second step after the load is needed before the localized title text is checked.
        Engine.Step();
        TextMeshProUGUI title = GameObject.Find("Title").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Подземелье", title.text);

        // SwapLang both switches the shown text and rewrites Save.json. From language 1 with
        // maxLang 1 it wraps back to 0.
        GameObject.Find("Language").GetComponent<swapLang>().SwapLang();
        Engine.Step();
        Assert.Equal("Dungeon", title.text);
        Assert.Equal("{\"language\":1,\"maxLang\":1}", File.ReadAllText(file));
        // The file is checked without a step, so the write happens inside the SwapLang call
        // itself.
        GameObject.Find("Language").GetComponent<swapLang>().SwapLang();
        Assert.Equal("{\"language\":0,\"maxLang\":1}", File.ReadAllText(file));
    }

    /// <summary>
    /// Loads the menu and types the seed into the field, then steps once so the field's check has
    /// run before the generator is returned.
    /// </summary>
    static SeedGeneration TypeSeed(string seed)
    {
        LoadMenu();
        GameObject.Find("SeedField").GetComponent<TMP_InputField>().text = seed;
        Engine.Step();
        return Object.FindObjectOfType<SeedGeneration>();
    }

    [Fact]
    public void SeedPlacesEachRoomAtItsPoseInTheGameScene()
    {
        // This seed places Room1, Room2 and Room0 at x 0, 30 and 60, poses 30 apart. Six steps let
        // the game scene replace the menu.
        TypeSeed("001999000").touchStart();
        Engine.Step(6);
        Assert.Null(GameObject.Find("SeedField"));
        Assert.NotNull(GameObject.Find("Hero"));
        Assert.True(GameObject.Find("Room1(Clone)").transform.position == new Vector3(0, 0, 0));
        Assert.True(GameObject.Find("Room2(Clone)").transform.position == new Vector3(30, 0, 0));
        Assert.True(GameObject.Find("Room0(Clone)").transform.position == new Vector3(60, 0, 0));
    }

    [Fact]
    public void SeedWithALetterIsWipedAndStartsNothing()
    {
        // A letter anywhere in the seed clears the field, and touchStart on the empty field then
        // loads nothing.
        SeedGeneration generator = TypeSeed("0010x2000");
        Assert.Equal("", GameObject.Find("SeedField").GetComponent<TMP_InputField>().text);
        generator.touchStart();
        Engine.Step(6);
        Assert.NotNull(GameObject.Find("SeedField"));
        Assert.Null(GameObject.Find("Hero"));
    }

    [Fact]
    public void RandomPlacesARoomAtEveryPoseFromEveryId()
    {
        SeedGeneration generator = TypeSeed("");
        generator.touchRandom();
        Engine.Step(6);
        List<float> placed = new List<float>();
        foreach (string name in new[] { "Room0(Clone)", "Room1(Clone)", "Room2(Clone)" })
        {
            // Renaming each found room lets Find reach the next clone of the same name, as TakeAll
            // does in the enemy tests.
            for (GameObject room; (room = GameObject.Find(name)) != null; room.name = "Placed")
            {
                placed.Add(room.transform.position.x);
            }
        }
        // Sorting drops the random order, so the test only requires one room at each of the three
        // poses.
        placed.Sort();
        Assert.Equal(new float[] { 0, 30, 60 }, placed);

        // Twenty more random starts must between them produce both Room0 and Room2. The earlier
        // clones were renamed Placed, so only new ones count.
        for (int i = 0; i < 20; i++)
        {
            generator.RandomSeedStart();
        }
        Assert.NotNull(GameObject.Find("Room0(Clone)"));
        Assert.NotNull(GameObject.Find("Room2(Clone)"));
    }

    [Fact]
    public void MenuButtonsSwitchPanelsPlayTheSoundQuitAndSetTheHitThreshold()
    {
        // Play and Exit share the same two panels, so each call is checked against what the other
        // one did.
        GameObject first = Obj("First");
        GameObject modes = Obj("Modes");
        PlayButton play = Add<PlayButton>(Obj("Play"), "firstTier", first, "playTier", modes);
        ExitButton exit = Add<ExitButton>(Obj("Exit"), "firstTier", first, "playTier", modes);
        AudioSource source = Obj("Sound").AddComponent<AudioSource>();
        Image image = Obj("Image").AddComponent<Image>();
        Add<pointButton>(image.gameObject, "alfa", 0.5f, "image", image);
        // pointButton applies its alfa of 0.5 as the image's hit threshold once it starts.
        Engine.Step();
        Assert.Equal(0.5f, image.alphaHitTestMinimumThreshold);

        play.SellectMode();
        Assert.False(first.activeSelf);
        Assert.True(modes.activeSelf);
        exit.CancelToFirstBtns();
        Assert.True(first.activeSelf);
        Assert.False(modes.activeSelf);
        Add<SpawnSellectSound>(Obj("Sellect"), "source", source).sellect();
        Assert.True(source.isPlaying);
        // Exit is observed through Engine.QuitRequested.
        exit.Exit();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackToMenuRemovesTheGeneratorAndLoadsTheMenu()
    {
        SeedGeneration generator = TypeSeed("000000000");
        generator.touchStart();
        Engine.Step(6);
        // Going back destroys the generator, which == null detects, and reloads the menu along
        // with its seed field.
        GameObject.Find("BackButton").GetComponent<BackToMenu>().ComeBackToMenu();
        Engine.Step();
        Assert.True(generator == null);
        Assert.Null(GameObject.Find("Hero"));
        Assert.NotNull(GameObject.Find("SeedField"));
    }

    /// <summary>
    /// Port 0 makes the system pick a free port. The listener is stopped right away so the caller
    /// can bind that port.
    /// </summary>
    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // Answers "/" with the body and any other path with 404.
    static HttpListener Serve(string body, out string url)
    {
        url = "http://127.0.0.1:" + FreePort() + "/";
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // The loop runs in the background until the server stops, answering one request at a time.
        // The body is written for a 404 too, which the version test relies on.
        Task.Run(async () =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = await server.GetContextAsync();
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/" ? 200 : 404;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });
        return server;
    }

    [Fact]
    public void InternetCheckShowsNoInternetOnlyWhenEveryRequestFails()
    {
        using HttpListener server = Serve("", out string url);
        // A port from FreePort with nothing listening, so requests to it fail to connect.
        string closed = "http://127.0.0.1:" + FreePort() + "/";
        GameObject banner = Obj("NoInternet");
        // One URL refuses the connection and the other answers 404. That single answer is enough
        // to keep the banner hidden.
        EnternetChecker checker = Add<EnternetChecker>(Obj("Checker"), "urls", new[] { closed, url + "missing" });
        Engine.Step(5);
        Assert.False(banner.activeSelf);

        Set(checker, "urls", new[] { closed, closed });
        // With both URLs refused, the banner only shows after 505 steps, about ten seconds at 0.02
        // s a step.
        Engine.Step(505);
        Assert.True(banner.activeSelf);
    }

    [Fact]
    public void VersionCheckerPausesTheGameWhenTheVersionDiffers()
    {
        using HttpListener server = Serve("1.1", out string url);
        VersionControl version = ScriptableObject.CreateInstance<VersionControl>();
        version.CurrentVersion = "1.1";
        VersionChecker checker = Add<VersionChecker>(Obj("Checker"), "_url", url, "version", version, "UpdatePanel", Prefab("UpdatePanel"));
        Transform rotor = Add<ZRotator>(Obj("Rotor"), "speed", 90).transform;
        // Version 1.1 matches, so after three steps time still runs and no panel has been spawned.
        Engine.Step(3);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("UpdatePanel(Clone)"));

        // The 404 reply still carries the body 1.1 while the current version becomes 1.0. No panel
        // appears, so a failed status is ignored.
        Set(checker, "_url", url + "missing");
        Engine.Step(2);
        version.CurrentVersion = "1.0";
        Engine.Step(3);
        Assert.Null(GameObject.Find("UpdatePanel(Clone)"));
        // With the real path the mismatch shows: the panel is spawned, timeScale drops to 0 and
        // the checker destroys itself.
        Set(checker, "_url", url);
        Engine.Step(2);
        Assert.NotNull(GameObject.Find("UpdatePanel(Clone)"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(checker == null);
        // The rotor must not turn while timeScale is 0.
        Vector3 paused = rotor.right;
        Engine.Step(5);
        Assert.True(rotor.right == paused);
    }

    [Fact]
    public void FpsCounterWritesTheRateEveryTenthOfASecond()
    {
        TextMeshProUGUI text = Obj("Fps").AddComponent<TextMeshProUGUI>();
        text.gameObject.AddComponent<fpsShower>();
        // Five steps leave the text empty. The sixth crosses a tenth of a second and writes a rate
        // of 50 with its best of 50.
        Engine.Step(5);
        Assert.Equal("", text.text);
        Engine.Step();
        Assert.Equal("50 best 50", text.text);
        // At timeScale 2 the shown rate halves to 25 after three steps, while the best stays 50.
        Time.timeScale = 2;
        Engine.Step(3);
        Assert.Equal("25 best 50", text.text);
    }

    [Fact]
    public void DropdownSampleWritesBothValuesOrTheError()
    {
        TextMeshProUGUI text = Obj("Text").AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = Obj("Plain").AddComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = Obj("WithPlaceholder").AddComponent<TMP_Dropdown>();
        // The dropdown without a placeholder reads 2 and the one with a placeholder reads 1,
        // written in that order.
        plain.value = 2;
        withPlaceholder.value = 1;
        DropdownSample sample = Add<DropdownSample>(Obj("Sample"), "text", text, "dropdownWithoutPlaceholder", plain, "dropdownWithPlaceholder", withPlaceholder);
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);
        // A value of -1 on the placeholder dropdown counts as no selection and replaces the text
        // with the error.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
