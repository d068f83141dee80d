// Stand-in for the "Shop Map" scene file (the four themes' art, the path preview with its "Map" and
// "Circle Node" pools, the character tagged "Character") and the "Flash Reward" prefab.
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class ShopMapFile
{
    [Scene("Shop Map")]
    static void Build()
    {
        var canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Make.Obj("Main Camera", (Transform)null, "MainCamera").AddComponent<Camera>();

        var background = Make.Image("Background", canvas, 1080, 1920);
        var backgroundShopMap = background.gameObject.AddComponent<BackgroundShopMap>();
        backgroundShopMap.backgroundImg = background;
        backgroundShopMap.colors = new[] { Color.blue, Color.green, new Color(0.5f, 0f, 1f), Color.red };

        var scene = Make.Obj("Shop Map Scene", canvas).AddComponent<ShopMapScene>();
        scene.rectTransformOfCanvasBackground = background.rectTransform;
        scene.sprBgIcon = Make.Sprites(4);
        scene.sprMapLine = Make.Sprites(4);
        scene.sprMapCircle = Make.Sprites(4);
        scene.sprMapStart = Make.Sprites(4);
        scene.vectLineSize = new[] { new Vector2(130, 392.5937f), new Vector2(150, 392.5937f), new Vector2(130, 392.5937f), new Vector2(160, 392.5937f) };
        scene.sprBlueButton = Make.Sprite();
        scene.sprRedButton = Make.Sprite();
        scene.sprGrayButton = Make.Sprite();

        scene.preLineStraight = Runtime.MakePrefab(Make.Image("Line Straight", null, 130, 392.5937f).gameObject);
        var mask = Make.Image("Line Straight Mask", null, 130, 392.5937f).gameObject;
        mask.AddComponent<Mask>();
        mask.AddComponent<BoxCollider2D>();
        Make.Image("Line", mask, 130, 392.5937f);
        scene.preLineStraightMask = Runtime.MakePrefab(mask);
        scene.preCircleNode = Runtime.MakePrefab(Make.Image("Circle Node", null).gameObject);

        scene.ndMoveObject = Make.Obj("Move Object", canvas);
        scene.ndMap = Make.Add<SpawnPool>("Map", scene.ndMoveObject).gameObject;
        scene.ndMap.GetComponent<SpawnPool>().poolName = "Map";
        scene.ndCircleNode = Make.Add<SpawnPool>("Circle Node", scene.ndMoveObject).gameObject;
        scene.ndCircleNode.GetComponent<SpawnPool>().poolName = "Circle Node";

        var character = ShopCharacterFile.Character(12, false);
        character.transform.SetParent(canvas.transform, false);
        character.gameObject.tag = "Character";
        character.enabled = false;

        scene.bgIconImg = Make.Image("Theme Icon", canvas);
        scene.previousBtn = Make.Button("Previous", canvas, scene, "OnPreviousMap");
        scene.nextBtn = Make.Button("Next", canvas, scene, "OnNextMap");
        var unlockPanel = Make.Obj("Unlock Panel", canvas);
        scene.ndCoin = Make.Image("Price Coin", unlockPanel).gameObject;
        scene.priceTxt = Make.Text("Price", scene.ndCoin);
        scene.unlockBtn = Make.Button("Unlock", unlockPanel, scene, "OnUnlock", "");
        Make.Button("Home", canvas, scene, "OnHome");
        ShopCharacterFile.Coin(canvas);
        PopupsFile.Build(canvas);
    }

    [Prefab("Prefabs/Common Objects/Flash Reward")]
    static GameObject FlashReward()
    {
        return Make.Image("Flash Reward", null, 1080, 1920).gameObject.AddComponent<FlashReward>().gameObject;
    }
}
