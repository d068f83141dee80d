// Stand-in for the "Shop Character" scene file, the thirteen character prefabs it places (other scene
// files place the same ones: ShopCharacterFile.Characters()), the coin counter and the "Coin Plus" prefab.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class ShopCharacterFile
{
    public const int Count = 13;

    [Scene("Shop Character")]
    static void Build()
    {
        var canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Make.Obj("Main Camera", (Transform)null, "MainCamera").AddComponent<Camera>();

        var scene = Make.Obj("Shop Character Scene", canvas).AddComponent<ShopCharacterScene>();
        scene.preCharacter = Characters();
        scene.fCharacterScale = Enumerable.Repeat(1f, Count).ToArray();
        scene.goCharacter = Make.Obj("Character Preview", canvas);
        scene.goRandom = Make.Image("Random Preview", canvas).gameObject;
        scene.goGridView = Make.Obj("Grid", canvas);
        // The random cell first, then one cell per character in ID order.
        for (int id = -1; id < Count; id++)
        {
            Cell(scene.goGridView, id);
        }
        scene.goPolygonSelected = Make.Image("Polygon Selected", canvas).gameObject;
        scene.goUnlockBtn = Make.Button("Unlock", canvas, scene, "OnUnlock", "").gameObject;
        scene.goNotEnoughCoin = Make.Text("Not Enough Coin", canvas).gameObject;
        Make.Button("Back", canvas, scene, "OnBack");
        Coin(canvas);
        PopupsFile.Build(canvas);
    }

    static void Cell(GameObject grid, int id)
    {
        var go = Make.Button(id == -1 ? "Random" : "Character " + id, grid, null, null).gameObject;
        var cell = go.AddComponent<ShopCharacterCell>();
        cell.ID = id;
        cell.Type = id == -1 ? ShopCharacterType.Random : ShopCharacterType.Character;
        cell.holyEffectImg = Make.Image("Holy Effect", go);
        cell.characterImg = Make.Image("Icon", go);
        cell.coinImg = Make.Image("Coin", go);
        cell.lockedImg = Make.Image("Locked", go);
        cell.priceTxt = Make.Text("Price", go, id == -1 ? "Random" : "");
    }

    /// <summary>The character prefabs, by ID, for this scene and "Play"; the win state sends the music
    /// note effect and three counts, the last of which ends it.</summary>
    public static GameObject[] Characters()
    {
        return Enumerable.Range(0, Count).Select(id => Runtime.MakePrefab(Character(id, true).gameObject)).ToArray();
    }

    /// <summary>
    /// Children in the order ShopCharacterScene indexes them: shadow, the physics body ("Visual
    /// Shadow", only with physics), the shape with its Animator, the move effect and the trail.
    /// </summary>
    public static Character Character(int id, bool physics)
    {
        var root = Make.Obj("Character #" + id);
        var character = root.AddComponent<Character>();
        root.AddComponent<Animator>().RegisterState("Character Win", (0.2f, "JumpSound"), (0.3f, "ShowMusicNoteWinEffect"),
            (0.5f, "CountWinAnimation"), (0.7f, "JumpSound"), (1f, "CountWinAnimation"), (1.2f, "JumpSound"), (1.5f, "CountWinAnimation"));
        character.shadow = Make.Image("Shadow", root).gameObject;
        if (physics)
        {
            var body = Make.Image("Visual Shadow", root, 60, 60).gameObject;
            body.AddComponent<CircleCollider2D>().radius = 30;
            body.AddComponent<Rigidbody2D>();
            character.physics = body.AddComponent<CharacterPhysics>();
        }
        character.shape = Make.Image("Shape", root).gameObject;
        character.shape.AddComponent<Animator>();
        var fx = Make.Obj("Move Fx", root);
        fx.AddComponent<ParticleSystem>();
        fx.AddComponent<ParticleSystemRenderer>();
        fx.SetActive(false);
        character.moveFx = new[] { fx };
        character.trail = Make.Add<TrailRenderer>("Trail", root);
        return character;
    }

    /// <summary>The coin counter: CoinObject with its Text child.</summary>
    public static void Coin(GameObject canvas)
    {
        var coin = Make.Image("Coin", canvas);
        coin.gameObject.AddComponent<CoinObject>();
        Make.Text("Coin Text", coin.gameObject);
    }

    [Prefab("Prefabs/Common Objects/Coin Plus")]
    static GameObject CoinPlus()
    {
        var plus = Make.Obj("Coin Plus").AddComponent<PlusCoin>();
        plus.valueTxt = Make.Text("Text", plus.gameObject);
        return plus.gameObject;
    }
}
