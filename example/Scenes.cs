// The build settings' scenes, built as their inspector sets them.
using System.Collections.Generic;
using System.Linq;
using EPOOutline;
using UnityEngine;
using UnityEngine.UI;
using VE3;

public static class Scenes
{
    // Scene 0: the main menu.
    public static void MainMenu()
    {
        var menu = new GameObject("MainMenu");
        menu.AddComponent<Animator>();
        var manager = menu.AddComponent<MainMenuUIManager>();
        manager.buttonsSection = Section("Buttons", menu.transform, "Play | Quit");
        manager.loadingSection = Section("Loading", menu.transform, "Loading...");
        // Only the buttons' section is active when the menu opens; the loading section starts
        // hidden.
        manager.loadingSection.SetActive(false);
    }

    // The levels whose showing the start reports: the warp's and the door's.
    public static List<GameObject> levels;

    // Scene 1: the game. The player stands at the origin facing +z; everything stands at y = 0.
    public static void Level()
    {
        // Layer indices follow this array: Default 0, Tech 1, Interactable 2, the numbers Talker
        // and the door assign below.
        LayerMask.layerNames = new[] { "Default", "Tech", "Interactable" };
        var props = new Dictionary<string, TechProp>();
        // Caches by name, so each name yields one TechProp shared by every caller: Gear is both a
        // computer choice and the relic's tech, and UIManager's inventory and book-page checks can
        // match them.
        TechProp Prop(string name) => props.TryGetValue(name, out var p) ? p : props[name] = new TechProp {
            name = name, propName = name, icon = new Sprite { name = name + " icon" }, missingIcon = new Sprite { name = "missing icon" }, techEvent = Sound(name) };

        var ui = new GameObject("UI").AddComponent<UIManager>();
        ui.canInteractSection = Section("Prompt", ui.transform, "");
        ui.canInteractText = ui.canInteractSection.GetComponent<Text>();
        ui.canInteractSection.SetActive(false);
        ui.replacementSection = Place("Replacement", ui.transform);
        // Four images, one per slot that ShowReplacementSection fills: three choices, then the
        // element's own tech at index 3.
        ui.techChoicesImages = Enumerable.Range(0, 4).Select(i => Place("Choice " + i, ui.replacementSection.transform).AddComponent<Image>()).ToList();
        ui.replacementSection.SetActive(false);
        ui.inventoryText = Section("Inventory", ui.transform, "").GetComponent<Text>();
        ui.bookPages = new();
        var book = Place("Book", ui.transform).transform;

        GameObject office = Place("Office"), past = Place("Past");
        // The past starts inactive, and so do its children such as PastWall, which keeps them out
        // of the engine's component queries and overlap tests until it is activated.
        past.SetActive(false);
        // A solid one-unit box on layer 1, under the office unless another parent is given, with
        // its outline turned off.
        GameObject Talker(string name, float x, float z, Transform parent = null)
        {
            var g = Place(name, parent ?? office.transform, x, z);
            g.layer = 1;
            Box(g, 1, false);
            g.AddComponent<Outlinable>().enabled = false;
            return g;
        }
        // Own becomes the element's tech, reward its reward (null for none), and choices its
        // props. Adds a book page of four hidden variant texts; UpdateBookPage picks them by
        // position in this order, so index 2 shows Eclatee.
        TechElement Tech(GameObject g, string own, string reward, params string[] choices)
        {
            var te = g.AddComponent<TechElement>();
            te.propsList = choices.Select(Prop).ToList();
            te.techProp = Prop(own);
            te.techReward = reward == null ? null : Prop(reward);
            var page = Place(own + " page", book).transform;
            ui.bookPages.Add(new() { tech = te.techProp, variants = new[] { "Acceptable", "Chaotique", "Eclatee", "Standard" }
                .Select(v => { var variant = Section(own + " page", page, v); variant.SetActive(false); return variant; }).ToList() });
            return te;
        }
        // 2.5 ahead of the player's start; with its 1-unit box the near face is at z = 2, inside
        // the raycastDistance of 3 set below.
        var computer = Tech(Talker("Computer", 0, 2.5f), "Keyboard", "Floppy", "Cable", "Antenna", "Gear");
        computer.gameObject.AddComponent<Animator>();
        Tech(Talker("Screen", 1.5f, 0, computer.transform), "Monitor", null, "Pixel", "Tube", "Plasma").techParent = computer;
        var alice = Talker("Alice", -2.5f, 0);
        Tech(alice, "Voice", null, "Song", "Poem", "Joke");
        alice.AddComponent<Animator>();
        alice.AddComponent<NPCAudio>().npcAudioEvent = Sound("Alice");
        Talker("Bob", -2, 2).AddComponent<NPCAudio>().npcAudioEvent = Sound("Bob");
        // The relic keeps layer 0, outside the mask used below, and is tagged for aspiration
        // instead.
        var relic = Place("Relic", office.transform, 2, 0);
        relic.tag = "Aspirable";
        Box(relic, 0.5f, false);
        relic.AddComponent<TechElement>().techProp = Prop("Gear");
        var officeWall = Box(Place("OfficeWall", office.transform, 0, 8), 1, false);
        Box(Place("PastWall", past.transform, 9, -6), 1, false).size = new(0.4f, 3, 3);

        var player = Place("Player");
        player.tag = "Player";
        Box(player, 1, false).size = new(0.6f, 1.8f, 0.6f);
        player.AddComponent<VE3_FPVController>();
        var view = Place("Camera", player.transform);
        var playerCamera = view.AddComponent<PlayerCamera>();
        playerCamera.raycastDistance = 3;
        playerCamera.interactionInput = Input("Interagir");
        playerCamera.talkInput = Input("Parler");
        // 6 is layers 1 and 2, the talkers and the door; Default objects such as the relic and the
        // player's own box are skipped.
        playerCamera.interactableLayerMask = 1 << 1 | 1 << 2;
        var orb = Place("Orb", view.transform, 0, 0.5f);
        // Firing calls OnOrbFireVFX on the orb's behaviours one frame after the trigger is set.
        orb.AddComponent<Animator>().clipEvents["Fire"] = new[] { "OnOrbFireVFX" };
        var orbManager = orb.AddComponent<OrbManager>();
        orbManager.orbFireMuzzle = Place("Muzzle", orb.transform, 0, 0.3f).AddComponent<ParticleSystem>();
        orbManager.fireTransform = orbManager.orbFireMuzzle.transform;
        orbManager.orbFireSFX = Sound("OrbFire");
        orbManager.orbMaterial = new() { name = "Orb" };
        orbManager.standardColor = new(1, 1, 1);
        orbManager.warningColor = new(1, 0.5f, 0);
        orbManager.aspirableColor = new(0, 1, 0);
        orbManager.aspirablesElements = new() { relic.GetComponent<TechElement>() };
        var projectile = Place("OrbProjectile");
        projectile.AddComponent<OrbProjectile>();
        projectile.AddComponent<Rigidbody>();
        Box(projectile, 0.2f, false);
        // As a prefab it leaves the scene's objects, so it gets no frames or collisions; only its
        // Instantiate copies act.
        orbManager.orbProjectile = Engine.Prefab(projectile);
        var range = Place("AspirationRange", view.transform, 0, 2.5f);
        // A trigger cube of side 2 centred 2.5 ahead, spanning x -1 to 1 and z 1.5 to 3.5. At the
        // start it overlaps the computer but not the screen, whose x gap of 1.5 equals the summed
        // halves and fails the strict overlap test.
        Box(range, 2, true);
        var aspiration = range.AddComponent<ObjectAspiration>();
        aspiration.orbTransform = orb.transform;
        aspiration.aspireInput = Input("Aspirer");

        var door = Place("Door", null, 0, -3);
        door.layer = 2;
        Box(door, 1, false).size = new(1, 1, 0.2f);
        // Opening calls DisplayCorrectLD, then ActivateCollider, on the door's behaviours a frame
        // later.
        door.AddComponent<Animator>().clipEvents["Open"] = new[] { "DisplayCorrectLD", "ActivateCollider" };
        var gameDoor = door.AddComponent<GameDoor>();
        gameDoor.interactionToOpen = Input("Ouvrir");
        gameDoor.ldsList = new() { Place("RoomA"), Place("RoomB", null, 0, -6) };
        gameDoor.ldsList[1].SetActive(false);
        for (int i = 0; i < 2; i++) {
            // 1 - 2 * i gives local z 1 for trigger 0 and -1 for trigger 1, so world z -2 on the
            // player's side and -4 beyond; ldId takes the same index as ldsList.
            var doorTrigger = Place("DoorTrigger " + i, door.transform, 0, 1 - 2 * i);
            Box(doorTrigger, 1, true).size = new(1, 1, 0.5f);
            doorTrigger.AddComponent<DoorTrigger>().ldId = i;
        }

        WarpPortal Warp(string name, float z, string instruction)
        {
            var g = Place(name, null, 6, z);
            g.AddComponent<ParticleSystem>();
            Box(g, 1, true);
            var portal = g.AddComponent<WarpPortal>();
            portal.interactionInstruction = Input(instruction);
            return portal;
        }
        var warp = new GameObject("WarpManager");
        // Warp hides the office and Unwarp hides the LD, each a frame after its trigger, through
        // this object's behaviours.
        warp.AddComponent<Animator>().clipEvents = new() { ["Warp"] = new[] { "HideOffice" }, ["Unwarp"] = new[] { "HideLD" } };
        var warpManager = warp.AddComponent<WarpManager>();
        // Index 0 is the office and 1 the past; the skybox, global colour and environment lists
        // below follow the same order.
        warpManager.LDs = new() { office, past };
        warpManager.portalsToThePast = new() { Warp("PortalToPast", -6, "Tirer") };
        var toOffice = Warp("PortalToOffice", -10, "Revenir");
        toOffice.isPortalToOffice = true;
        // Read by LD index like the skyboxes: slot 0, the office's, holds the past's portal too.
        warpManager.portalsToOffice = new() { toOffice, toOffice };
        warpManager.lDsSkyboxes = new() { new() { name = "OfficeSky" }, new() { name = "PastSky" } };
        warpManager.sceneLight = new GameObject("Sun").AddComponent<Light>();
        warpManager.lDsGlobalColors = new() { new(1, 1, 1), new(1, 0.6f, 0.3f) };
        // One entry per LD: blue 0.6 for the office and 0.3 for the past, each with three colours
        // whose red and green fall 0.5, 0.4, 0.3.
        warpManager.envColors = new[] { 0.6f, 0.3f }.Select(blue => new WarpManager.EnvironmentColors {
            environmentColors = new() { new(0.5f, 0.5f, blue), new(0.4f, 0.4f, blue), new(0.3f, 0.3f, blue) } }).ToList();
        warpManager.onWarp = new();
        warpManager.onUnwarp = new();
        warpManager.officeColliders = new() { officeWall };

        var officePortal = Place("OfficePortal", null, -6, -6);
        // A -90 degree turn about y points its forward along -x and its local +x along world +z,
        // so OfficeOut at local x 1.5 lands at (-6, 0, -4.5).
        officePortal.transform.localRotation = Quaternion.Euler(0, -90, 0);
        Box(officePortal, 1, true);
        var portalPrefab = Place("PortalOffice");
        var prefabPortal = Place("Portal", portalPrefab.transform).AddComponent<Portal>();
        Box(prefabPortal.gameObject, 1, true);
        prefabPortal.myOut = Place("Out", portalPrefab.transform, 1.5f, 0).transform;
        var portalManager = new GameObject("PortalManager").AddComponent<PortalManager>();
        // Instantiating this prefab remaps the Portal's myOut to the clone's own Out child.
        portalManager.portalOfficePrefab = Engine.Prefab(portalPrefab);
        portalManager.portalOfficeTpIn = officePortal.AddComponent<Portal>();
        portalManager.portalOfficeTpOut = Place("OfficeOut", officePortal.transform, 1.5f, 0).transform;
        portalManager.projectileImpactPrefab = Engine.Prefab(new GameObject("Impact"));

        levels = new() { office, past, gameDoor.ldsList[0], gameDoor.ldsList[1] };
    }

    /// <summary>
    /// Only the name is set; ShowCanInteractSection displays it as the prompt text.
    /// </summary>
    static VE3_InteractionInput Input(string name) => new VE3_InteractionInput { name = name };
    static AK.Wwise.Event Sound(string name) => new AK.Wwise.Event { Name = "Play_" + name };

    static GameObject Place(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        // Height is always 0; x and z are relative to the parent, or to the world when it is null.
        g.transform.localPosition = new(x, 0, z);
        return g;
    }

    static Collider Box(GameObject g, float size, bool isTrigger)
    {
        var box = g.AddComponent<Collider>();
        // A cube of side size; callers that need other proportions overwrite the returned
        // collider's size.
        box.size = new(size, size, size);
        box.isTrigger = isTrigger;
        return box;
    }

    static GameObject Section(string name, Transform parent, string text)
    {
        var section = Place(name, parent);
        section.AddComponent<Text>().text = text;
        return section;
    }
}
