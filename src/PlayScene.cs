using System.Collections.Generic;
using UnityEngine;

public class PlayScene : SingletonMono<PlayScene>
{
    public static Camera MainCamera;

    public PlayStatus Status = PlayStatus.LOAD_ASSETS;

    [Header("Character")]
    public float[] CharacterScale;

    [Header("Canvas")]
    public GameObject canvasCharacter;
    public GameObject canvasGameplay;
    public GameObject canvasUI;

    [Header("Tutorial")]
    public Animator tutHandCircleAnim;

    [Header("Prefabs")]
    public GameObject preLineStraight;
    public GameObject preLineStraightMask;
    public GameObject preLineJump;
    public GameObject preJumpEffect;
    public GameObject preJumpBarrier;
    public GameObject preLongTapNode;
    public GameObject preCircleNode;
    public GameObject preCircleTutText;
    public GameObject preCircleExpandEffect;
    public GameObject prePickupStar;
    public GameObject prePickupCircle;
    public GameObject prePickupMove;
    public GameObject preSfxStarReached;
    public GameObject preSfxMusicNoteWin;

    /// <summary>
    /// The pieces that hang under another piece, each with its parent.
    /// </summary>
    public Dictionary<PoolElement, PoolElement> _dictParentOfPoolElement = new Dictionary<PoolElement, PoolElement>();

    public void GameOver()
    {
    }

    public void SetDoneThisBeat()
    {
    }

    public void ReleaseLongTap()
    {
    }

    public void IncreaseIndexBeatAfterLongTap()
    {
    }

    public void CalculateLongTap(PoolElement counterLongTap)
    {
    }

    public PoolElement GetSpawnedPoolElement(GameObject gameGO, TypePoolObject type)
    {
        return null;
    }

    public void CreatePickupMove(Vector3 position, bool isStar)
    {
    }

    public void SaveCurrentValueStatus()
    {
    }

    public void EditJumpTut(GameObject gameGO, bool isStraight, bool isMirror)
    {
    }

    public void EditLongTapTut(GameObject gameGO, bool isStraight, bool isMirror)
    {
    }
}
