// The scenes, built in code as Unity's editor would have saved them: the objects, names, tags, children, layers,
// prefabs and field values that the scripts look up. "scene1" leads to "scene2", built alike, which leads to "Menu".
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each scene is registered as a builder, so its objects are created only when that scene
    /// loads. Both levels use the same Level method and differ only in the exit's target, giving
    /// the chain scene1, scene2, Menu.
    /// </summary>
    public static void Register()
    {
        // The menu holds one object. Program finds it by the name "SceneController" to offer Start
        // and Quit, so the name must stay as written.
        Engine.AddScene("Menu", () => new GameObject("SceneController").AddComponent<SceneController>());
        Engine.AddScene("scene1", () => Level("scene2"));
        Engine.AddScene("scene2", () => Level("Menu"));
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent: the player's
    /// Mouth at (30, 20) sits 30 right of and 20 above Player.
    /// </summary>
    static GameObject Add(string name, string tag, float x, float y, Transform parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0f);
        return o;
    }

    /// <summary>
    /// The offset defaults to zero. Only the lizard mouth passes x = 150, half its 300 width, so
    /// that box spans local x from 0 to 300.
    /// </summary>
    static void Box(Collider2D box, float width, float height, bool isTrigger, float x = 0f, float y = 0f)
    {
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
        box.isTrigger = isTrigger;
    }

    // a prefab stays out of the scene: only its copies run
    static GameObject Prefab(string name, int layer)
    {
        var o = Add(name, "Untagged", 0f, 0f);
        // Add leaves the new object in Engine.roots, so it is removed here; only copies made at
        // run time act.
        Engine.roots.Remove(o);
        // Player spit gets layer 10 and enemy spit layer 0, next to player 8, lizard 9 and feet
        // 13.
        o.layer = layer;
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<SpriteRenderer>();
        Box(o.AddComponent<Collider2D>(), 20f, 20f, true);
        return o;
    }

    static void Level(string next)
    {
        var spit = Prefab("Spit", 10);
        spit.AddComponent<ProjectileBehaviour>();
        var enemySpit = Prefab("EnemySpit", 0);
        enemySpit.AddComponent<EnemyProjectileBehaviour>();

        var player = Add("Player", "Player", 0f, 0f);
        player.layer = 8;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        Box(player.AddComponent<Collider2D>(), 60f, 100f, false);
        // The player's spit prefab goes only to MovementManager.
        player.AddComponent<MovementManager>().spit = spit;
        player.AddComponent<ShellActions>();
        player.AddComponent<PlayerDialogueManager>();
        Add("Mouth", "Untagged", 30f, 20f, player.transform);
        var onShell = Add("OnShell", "OnShell", -20f, 10f, player.transform);
        onShell.AddComponent<SpriteRenderer>();
        Box(onShell.AddComponent<Collider2D>(), 40f, 40f, true);
        // Screen prints this TextMeshPro's text as what the player says.
        Add("Dialogue", "Untagged", 0f, 80f, player.transform).AddComponent<TextMeshPro>();

        var spot = Add("PlaceSpot", "Untagged", 250f, 0f);
        Box(spot.AddComponent<Collider2D>(), 100f, 120f, true);
        spot.AddComponent<PlaceScript>();
        // The shell is a separate root, not a child of Player. It has a solid 40 by 60 body and a
        // wider 200 by 100 trigger.
        var offShell = Add("OffShell", "Shell", 0f, -30f);
        offShell.AddComponent<SpriteRenderer>();
        offShell.AddComponent<AudioSource>();
        Box(offShell.AddComponent<Collider2D>(), 40f, 60f, false);
        Box(offShell.AddComponent<Collider2D>(), 200f, 100f, true);

        // TimerLizard has a timer of 2. WallLizard stands between the walls at 2000 and 2700 with
        // a timer of 0. StaticLizard is static with speed 0.
        Lizard("TimerLizard", 500f, enemySpit, 2f, false, 150f);
        Box(Add("Wall", "Environment", 2000f, 0f).AddComponent<Collider2D>(), 20f, 200f, false);
        Lizard("WallLizard", 2350f, enemySpit, 0f, false, 150f);
        Box(Add("Wall", "Environment", 2700f, 0f).AddComponent<Collider2D>(), 20f, 200f, false);
        Lizard("StaticLizard", 3300f, enemySpit, 0f, true, 0f);

        var elevator = Add("Elevator", "Untagged", 3800f, 0f);
        elevator.AddComponent<Rigidbody2D>();
        Box(elevator.AddComponent<Collider2D>(), 100f, 400f, false);
        elevator.AddComponent<ElevatorManager>();
        var exit = Add("Exit", "Untagged", 4300f, 0f);
        Box(exit.AddComponent<Collider2D>(), 100f, 200f, true);
        exit.AddComponent<NexLevelScript>().level = next;

        Add("Main Camera", "MainCamera", 0f, 0f).AddComponent<SmoothFollow>();
        var canvas = Add("Canvas", "Untagged", 0f, 0f);
        canvas.AddComponent<MenuManager>();
        // Click reaches MenuManager through this object's parent, so Menu must stay a direct child
        // of Canvas.
        var menu = new GameObject("Menu");
        menu.AddComponent<RectTransform>();
        menu.transform.parent = canvas.transform;
    }

    static void Lizard(string name, float x, GameObject projectile, float backAndForthTimer, bool isStatic, float speed)
    {
        var lizard = Add(name, "Enemy", x, 0f);
        lizard.layer = 9;
        lizard.AddComponent<Rigidbody2D>();
        lizard.AddComponent<SpriteRenderer>();
        lizard.AddComponent<Animator>();
        Box(lizard.AddComponent<Collider2D>(), 80f, 60f, true);
        var behaviour = lizard.AddComponent<LucertolaBehaviour>();
        behaviour.projectile = projectile;
        behaviour.backAndForthTimer = backAndForthTimer;
        behaviour.isStatic = isStatic;
        behaviour.speed = speed;
        var mouth = Add("Mouth", "Untagged", 40f, 0f, lizard.transform);
        Box(mouth.AddComponent<PolygonCollider2D>(), 300f, 100f, true, 150f);
        // The feet share the Enemy tag but have their own layer, 13.
        var feet = Add("Feet", "Enemy", 0f, -25f, lizard.transform);
        feet.layer = 13;
        Box(feet.AddComponent<Collider2D>(), 80f, 10f, true);
    }
}
