/*
 * Drives the game through Game.Act with the same text actions the console takes, then checks the
 * engine log, UI sections, prompts, outlines, orb colour and the player's transform. xUnit builds
 * a new GameTests for each test, so the constructor reloads the level and clears the log, and each
 * test's assertions see only its own actions. The helpers find objects by name, so a missing name
 * ends the test with an exception. Each action in Act is followed by ten frames, so delayed
 * effects are visible by the next assertion.
 */
using System.Linq;
using EPOOutline;
using UnityEngine;
using VE3;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scenes as the start builds them, played with the player's actions; scene 1 unless a test loads another.
public class GameTests
{
    public GameTests()
    {
        Game.Begin(1);
        Engine.log.Clear();
    }

    static UIManager UI => UIManager.instance;
    static OrbManager Orb => OrbManager.instance;
    /// <summary>
    /// Null while the interaction section is hidden, so a stale text in a hidden prompt cannot
    /// pass.
    /// </summary>
    static string Prompt => UI.canInteractSection.activeSelf ? UI.canInteractText.text : null;
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Transform Player => GameObject.Find("Player").transform;
    static Color OrbColour => Orb.orbMaterial.GetColor("_EmissionColor");
    /// <summary>
    /// Counts exact lines, for checks where order and other lines do not matter.
    /// </summary>
    static int Count(string line) => Engine.log.Count(l => l == line);
    /// <summary>
    /// Positions after walking carry float error, so a 0.01 tolerance is used.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);

    [Fact]
    public void PlayLoadsTheGameAndQuitQuits()
    {
        Game.Begin(0);
        var menu = Object.FindObjectsOfType<MainMenuUIManager>()[0];
        Engine.log.Clear();
        Game.Act("play");
        // Only the first two lines are checked: the animator trigger, then the load the next frame
        // brings.
        Assert.Equal(new[] { "MainMenu animator: Load", "scene 1 loads" }, Engine.log.Take(2));
        Assert.False(menu.buttonsSection.activeSelf);
        Assert.True(menu.loadingSection.activeSelf);
        // "play" has left the level loaded, so the menu is loaded again before trying quit.
        Game.Begin(0);
        bool quit = false;
        Application.quitting += () => quit = true;
        Game.Act("quit");
        Assert.True(quit);
    }

    [Fact]
    public void TheRayFindsWhatIsAheadAndAgirUsesIt()
    {
        // Each look turns the player toward a point from where it stands; the prompt and outline
        // follow what lies that way.
        Game.Act("look -2 0 2");
        Assert.Equal("Parler", Prompt);
        Assert.True(Get<Outlinable>("Bob").enabled);
        Assert.False(Get<Outlinable>("Computer").enabled);
        Game.Act("look 0 5 0");
        Assert.Null(Prompt);
        Assert.False(Get<Outlinable>("Bob").enabled);
        Game.Act("look 0 0 -3");
        Assert.Equal("Ouvrir", Prompt);
        Game.Act("look 0 0 3");
        Assert.Equal("Interagir", Prompt);
        Game.Act("Agir");
        Assert.True(UI.replacementSection.activeSelf);
    }

    [Fact]
    public void TheFirstTalkPostsTheEventAndTheNextOpensTheChoicesOrPostsAgain()
    {
        Game.Act("look -5 0 0", "Agir");
        Assert.Equal(new[] { "sound Play_Alice posted on Alice" }, Engine.log);
        Game.Act("Agir");
        Assert.True(UI.replacementSection.activeSelf);
        // The second Agir opens the choices without posting a new sound.
        Assert.Single(Engine.log);
        Game.Act("click 0", "Agir", "click 0", "look -2 0 2", "Agir", "Agir");
        Assert.Equal(2, Count("sound Play_Song posted on Alice"));
        Assert.Equal(2, Count("sound Play_Bob posted on Bob"));
    }

    [Fact]
    public void AChoiceSwapsThePropsPlaysItsSoundOnceAndTurnsTheBookPage()
    {
        // Without a look, Agir acts on what the player faces at the start, which the log shows is
        // the Computer.
        Game.Act("Agir", "click 2");
        Assert.Equal(new[] { "sounds stopped on Computer", "sound Play_Gear posted on Computer", "Computer animator: Eclatee" }, Engine.log);
        Assert.Equal("Floppy", UI.inventoryText.text);
        Assert.Equal(new[] { false, false, true, false }, UI.bookPages[0].variants.Select(v => v.activeSelf));
        Game.Act("Agir", "click 3", "Agir");
        Assert.Equal(new[] { "missing icon", "missing icon", "Gear icon", "missing icon" }, UI.techChoicesImages.Select(i => i.sprite.name));
        Game.Act("click 2");
        // Choosing 2 again adds Keyboard but posts no second Gear sound.
        Assert.Equal(1, Count("sound Play_Gear posted on Computer"));
        Assert.Equal("Floppy, Keyboard", UI.inventoryText.text);
    }

    [Fact]
    public void AnObjectInRangeIsAspiratedIntoTheInventory()
    {
        var range = Get<Collider>("AspirationRange");
        Game.Act("look 5 0 0");
        Assert.Equal("Aspirer", Prompt);
        Game.Act("Aspirer");
        Assert.Equal("Gear", UI.inventoryText.text);
        Assert.False(range.enabled);
        // After 0.4 s the range collider is on again; after a further 4 s the Relic is gone and
        // the orb is back to standard.
        Game.Act("wait 0.4");
        Assert.True(range.enabled);
        Game.Act("wait 4");
        Assert.Null(GameObject.Find("Relic"));
        Assert.Equal(Orb.standardColor, OrbColour);
    }

    [Fact]
    public void TheOrbColourFollowsTheNearestAspirableElement()
    {
        Game.Act("move -17 0 0");
        // Worked value: the distance from (-17,0,0.5) to (2,0,0) is about 19.01, so t = (30 -
        // 19.01) / 22, about 0.50, halfway from warning to aspirable.
        float t = Mathf.InverseLerp(30f, 8f, Vector3.Distance(new Vector3(-17, 0, 0.5f), new Vector3(2, 0, 0)));
        Assert.Equal(Color.Lerp(Orb.warningColor, Orb.aspirableColor, t), OrbColour);
        // At about 32 units, past the 30 bound, the colour is standard.
        Game.Act("move -30 0 0");
        Assert.Equal(Orb.standardColor, OrbColour);
        Orb.UpdateColor(1);
        Assert.Equal(Orb.warningColor, OrbColour);
    }

    [Fact]
    public void FiringInAWarpPortalWarpsToThePastAndBack()
    {
        var warp = WarpManager.instance;
        bool warped = false;
        warp.onWarp.listeners += () => warped = true;
        Game.Act("move 6 0 -6");
        Assert.Equal("Tirer", Prompt);
        Game.Act("TirerAvecOrbe");
        Assert.Equal(new[] { "PortalToPast particles stop", "Orb animator: Fire", "OrbProjectile(Clone) instantiated", "Muzzle particles play",
            "sound Play_OrbFire posted on Orb", "PortalToOffice particles play", "WarpManager animator: Warp" }, Engine.log);
        Assert.True(warped);
        // Warping shows the second LD and applies index 1 of each colour table to the skybox,
        // ambient ground and scene light.
        Assert.Equal(new[] { false, true }, warp.LDs.Select(l => l.activeSelf));
        Assert.Equal("PastSky", RenderSettings.skybox.name);
        Assert.Equal(warp.envColors[1].environmentColors[2], RenderSettings.ambientGroundColor);
        Assert.Equal(warp.lDsGlobalColors[1], warp.sceneLight.color);
        Assert.False(warp.officeColliders[0].enabled);
        Game.Act("move 6 0 -10", "TirerAvecOrbe");
        Assert.Contains("WarpManager animator: Unwarp", Engine.log);
        Assert.Equal(new[] { true, false }, warp.LDs.Select(l => l.activeSelf));
        Assert.Equal("OfficeSky", RenderSettings.skybox.name);
    }

    [Fact]
    public void AnOpenedDoorShowsTheLevelOfTheTriggerLastCrossed()
    {
        var rooms = Get<GameDoor>("Door").ldsList;
        Game.Act("move 0 0 -2", "look 0 0 -3", "Agir");
        Assert.Equal(new[] { true, false }, rooms.Select(r => r.activeSelf));
        Assert.True(Get<Collider>("Door").enabled);
        Game.Act("move 0 0 -4", "look 0 0 -3", "Agir");
        Assert.Equal(new[] { false, true }, rooms.Select(r => r.activeSelf));
    }

    [Fact]
    public void TheProjectileMakesAPortalLinkedBothWaysWithTheOffice()
    {
        Game.Act("move 6 0 -6", "look 10 0 -6", "TirerAvecOrbe", "wait 1.5");
        // After 1.5 s the impact has made the office portal, then the projectile and the impact
        // are destroyed, in that order.
        Assert.Equal(new[] { "Impact(Clone) instantiated", "PortalOffice(Clone) instantiated", "OrbProjectile(Clone) destroyed", "Impact(Clone) destroyed" }, Engine.log.TakeLast(4));
        Transform portalOut = GameObject.Find("PortalOffice(Clone)").GetComponentInChildren<Portal>().myOut;
        // Walking +x at speed 5 into the portal ends the walk at OfficeOut facing +z, with the
        // velocity (0,0,5).
        Game.Act("move 9 0 -6");
        Near(GameObject.Find("OfficeOut").transform.position, Player.position);
        Near(new(0, 0, 1), Player.forward);
        Near(new(0, 0, 5), Get<VE3_FPVController>("Player").GetVelocity());
        Game.Act("move -6 0 -6");
        Near(portalOut.position, Player.position);
        Near(portalOut.right, Player.forward);
    }

    [Fact]
    public void AChoiceOutOfRangeChangesNothing()
    {
        Game.Act("Agir", "click 2", "Agir");
        Engine.log.Clear();
        // Choice 4 lies past the four slots (0 to 3), so it logs nothing and the page keeps choice
        // 2.
        Game.Act("click 4");
        Assert.Empty(Engine.log);
        Assert.Equal(new[] { false, false, true, false }, UI.bookPages[0].variants.Select(v => v.activeSelf));
    }

    [Fact]
    public void AChildsChoiceReachesItsParentAndTheParentsItsChildren()
    {
        // Choice 1 on the item at (1.5,0,2.5) and choice 3 on the Computer give Tube; choice 0
        // back on the item then adds Keyboard.
        Game.Act("look 1.5 0 2.5", "Agir", "click 1", "look 0 0 3", "Agir", "click 3");
        Assert.Equal("Tube", UI.inventoryText.text);
        Game.Act("look 1.5 0 2.5", "Agir", "click 0");
        Assert.Equal("Tube, Keyboard", UI.inventoryText.text);
    }

    [Fact]
    public void LeavingTheRangeOrAPortalTakesItsPromptBackAndTheOrbCannotFireOutside()
    {
        Game.Act("look 5 0 0", "look 0 5 0");
        Assert.Null(Prompt);
        // Walking into the portal's range and out again clears the Tirer prompt, and firing there
        // plays no Fire animation.
        Game.Act("move 6 0 -6", "move 6 0 -3", "TirerAvecOrbe");
        Assert.Null(Prompt);
        Assert.DoesNotContain("Orb animator: Fire", Engine.log);
    }
}
