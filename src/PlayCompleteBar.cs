/*
 * Drives the play scene's song progress bar and describes the pooled objects that make up a map.
 * PlayCompleteBar stretches a fill image and moves a character icon along a road in proportion to
 * the song's playback time. It turns star milestones white as they are reached and triggers
 * background particles at the halfway point and at each star. The song duration must be bound
 * through BindDataSongDuration before the per-frame update or milestone placement run. PoolElement
 * keeps the layout data for one map object and spawns or despawns its GameObject from a named pool
 * on demand. It parents that object under another element's object when the play scene maps one,
 * then applies setup specific to its type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Milestone images start black and turn white when reached; _isDone stops the per-frame tracking
/// once the character reaches the road end or the third star is reached.
/// </summary>
public class PlayCompleteBar : SingletonMono<PlayCompleteBar> {

    [Header("UI")]
    public GameObject character;
    public Image roadBgEffectImg;
    public Image roadBgImg;
    public Image roadCurrentCompleteImg;
    public Image mileStone_1_Start;
    public Image milestone_1_Img;
    public Image milestone_2_Img;
    public Image milestone_3_Img;
    /// <summary>
    /// Road width and height, read once in Start from the background image; every x position on the
    /// bar is a fraction of the width.
    /// </summary>
    private float _roadSize_x = 0;
    private float _roadSize_y = 0;
    private float _pos_complete_1 = 0;
    private float _pos_complete_2 = 0;
    private float _pos_complete_3 = 0;
    /// <summary>
    /// Half the road width; crossing it in Update fires the halfway particle once.
    /// </summary>
    private float _poscomplete_middle = 0;
    /// <summary>
    /// Stays 0 until BindDataSongDuration runs; before then the float divisions by it in Update,
    /// BindDataBeat and ResetFromParticularPoint give infinity or NaN.
    /// </summary>
    private float _song_duration = 0;
    private Color COLOR_FULL = new Color(1, 1, 1, 1);
    private Color COLOR_FADE = new Color(1, 1, 1, 0);
    private PlayScene _playController;
    private PlayValue _playValue;
    private SongManager _songManager;
    /// <summary>
    /// Set once the bar has reached its end; Update does nothing while it is true, and Reset or
    /// ResetFromParticularPoint clear it.
    /// </summary>
    private bool _isDone = false;
    public static int milestone_1_beat_index = -1;
    public static int milestone_2_beat_index = -1;
    /// <summary>
    /// A milestone's position is this value divided by the song duration times the road width, the
    /// same ratio Update applies to playback time.
    /// </summary>
    public static float milestone_1_value = 0.33f;
    public static float milestone_2_value = 0.66f;
    /// <summary>
    /// Selects the icon ChangeCharacterIcon loads; being static, it is shared by every bar
    /// instance.
    /// </summary>
    public static int CharacterID;
    // Start is called before the first frame update
    void Start() {
        // Looks the controller up by tag; the PlayValue read next must sit on that same
        // GameObject.
        _playController = GameObject.FindWithTag("Scene Controller").GetComponent<PlayScene>();
        _playValue = _playController.GetComponent<PlayValue>();
        _songManager = SingletonMono<SongManager>.Instance;
        _roadSize_x = roadBgImg.rectTransform.sizeDelta.x;
        _roadSize_y = roadBgImg.rectTransform.sizeDelta.y;
        _pos_complete_3 = _roadSize_x;
        _pos_complete_1 = _roadSize_x * milestone_1_value;
        _pos_complete_2 = _roadSize_x * milestone_2_value;
        // With a road 800 units wide the halfway mark is 400.
        _poscomplete_middle = _roadSize_x * 0.5f;
        // Reset runs after the sizes are cached because it uses the road height for the empty
        // fill.
        Reset();
    }

    /// <summary>
    /// Puts the bar back to empty: milestones black, character at the origin, fill width zero at
    /// full height and the flash image transparent. Star flags in PlayValue are left as they are.
    /// </summary>
    public void Reset() {
        _isDone = false;
        milestone_1_Img.color = Color.black;
        milestone_2_Img.color = Color.black;
        milestone_3_Img.color = Color.black;
        character.transform.localPosition = Vector3.zero;
        roadCurrentCompleteImg.rectTransform.sizeDelta = new Vector2(0, _roadSize_y);
        roadBgEffectImg.color = COLOR_FADE;
    }

    /// <summary>
    /// Restores the bar to the last reached star so play can resume from there, and clears _isDone
    /// so Update tracks time again.
    /// </summary>
    public void ResetFromParticularPoint() {
        _isDone = false;
        // The two-star check comes first so a run that reached both resumes from the later
        // milestone. If neither flag is set, the character and fill keep their current place and
        // only the flash is reset.
        if (_playValue.isAchieved_2_Star) {
            // x = value / duration * road width; e.g. value 60, duration 120 and an 800 wide road
            // put the character at 400, and the fill is set to that same width.
            character.transform.localPosition = new Vector3(milestone_2_value / _song_duration * _roadSize_x, 0, 0);
            roadCurrentCompleteImg.rectTransform.sizeDelta = new Vector2(character.transform.localPosition.x, _roadSize_y);
        } else if (_playValue.isAchieved_1_Star) {
            character.transform.localPosition = new Vector3(milestone_1_value / _song_duration * _roadSize_x, 0, 0);
            roadCurrentCompleteImg.rectTransform.sizeDelta = new Vector2(character.transform.localPosition.x, _roadSize_y);
        }
        roadBgEffectImg.color = COLOR_FADE;
    }
    public void ChangeCharacterIcon() {
        // Loads a sprite from Resources by the static CharacterID, e.g. 3 gives
        // "Textures/Character Icon/#3"; when nothing is found there, Resources.Load returns null
        // and the icon is left without a sprite.
        character.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Character Icon/#" + CharacterID);
    }
    public void BindDataBeat() {
        // Uses the same ratio ResetFromParticularPoint uses for the character, so a resumed
        // character lands on its milestone; call it after BindDataSongDuration.
        milestone_1_Img.rectTransform.anchoredPosition = new Vector2(milestone_1_value * _roadSize_x / _song_duration, 0);
        milestone_2_Img.rectTransform.anchoredPosition = new Vector2(milestone_2_value * _roadSize_x / _song_duration, 0);
    }

    public void BindDataSongDuration() {
        // Must run before Update or BindDataBeat divide by the duration.
        _song_duration = _songManager.GetDuration();
    }

    public void Reach_Star_1() {
        // The flag is set before SaveCurrentValueStatus and the unlock check run, so anything they
        // read from PlayValue already includes the new star.
        _playValue.isAchieved_1_Star = true;
        SfxStarReach(milestone_1_Img);
        SingletonMono<PlayScene>.Instance.SaveCurrentValueStatus();
        SingletonMono<BackgroundPlay>.Instance.ShowParticle();
        ContinueController.CheckUnlockNextSong();
    }
    public void Reach_Star_2() {
        _playValue.isAchieved_2_Star = true;
        SfxStarReach(milestone_2_Img);
        SingletonMono<PlayScene>.Instance.SaveCurrentValueStatus();
        SingletonMono<BackgroundPlay>.Instance.ShowParticle();
        ContinueController.CheckUnlockNextSong();
    }
    /// <summary>
    /// The third star finishes the bar: _isDone stops Update, and the character and fill snap to
    /// the full road width even if playback time has not reached the end.
    /// </summary>
    public void Reach_Star_3() {
        _isDone = true;
        _playValue.isAchieved_3_Star = true;
        SfxStarReach(milestone_3_Img);
        character.transform.localPosition = new Vector3(_roadSize_x, 0, 0);
        roadCurrentCompleteImg.rectTransform.sizeDelta = new Vector2(_roadSize_x, _roadSize_y);
    }

    // Update is called once per frame
    void Update() {
        if (_isDone) return;
        // Tracking runs only while the controller reports PLAY, so a pause freezes the bar where
        // it is.
        if (_playController.Status == PlayStatus.PLAY) {
            // Fill width = playback time / duration * road width; e.g. 30 s into a 120 s song on
            // an 800 wide road gives 200.
            roadCurrentCompleteImg.rectTransform.sizeDelta = new Vector2(_songManager.GetSourceTime() / _song_duration * _roadSize_x, _roadSize_y);
            // The character follows the fill's right edge, so the two stay in step.
            character.transform.localPosition = new Vector3(roadCurrentCompleteImg.rectTransform.sizeDelta.x, 0, 0);
            // Clamps at the road end when playback time reaches or passes the duration, and sets
            // _isDone so later frames skip the update.
            if (character.transform.localPosition.x >= _roadSize_x) {
                character.transform.localPosition = new Vector3(_roadSize_x, 0, 0);
                _isDone = true;
            }
            // isAchieved_Middle makes the halfway particle fire only once per run, even though
            // this check runs on every frame past the midpoint.
            if (roadCurrentCompleteImg.rectTransform.sizeDelta.x >= _poscomplete_middle && !_playValue.isAchieved_Middle) {
                _playValue.isAchieved_Middle = true;
                SingletonMono<BackgroundPlay>.Instance.ShowParticle();
            }
        }
    }

    /// <summary>
    /// Flashes the road highlight. A running flash is cancelled first, so repeated calls restart it
    /// instead of stacking tweens; then alpha goes to 1 over 0.2 s and back to 0 over 0.2 s, 0.4 s
    /// in all.
    /// </summary>
    public void SfxReachAnything() {
        if (LeanTween.isTweening(roadBgEffectImg.rectTransform))
            LeanTween.cancel(roadBgEffectImg.rectTransform);
        LeanTween.alpha(roadBgEffectImg.rectTransform, 1, 0.2f).setOnComplete(() => {
            LeanTween.alpha(roadBgEffectImg.rectTransform, 0, 0.2f);
        });
    }

    //---------Private method ---------------------
    private void SfxStarReach(Image star) {
        // Spawns the star effect as a child of the bar at the star's local position, turned -90
        // degrees about z, and turns the star white to mark it reached.
        GameObject sfx = Instantiate(_playController.preSfxStarReached);
        sfx.transform.SetParent(transform);
        sfx.transform.localPosition = star.transform.localPosition;
        sfx.transform.localEulerAngles = new Vector3(0, 0, -90);
        star.color = Color.white;
    }
}

/// <summary>
/// Holds the layout of one map object and owns at most one spawned GameObject for it at a time; the
/// data survives despawn, so the same element can be spawned again later with the same place and
/// settings.
/// </summary>
public class PoolElement {
    public Vector3 LocalPosition;
    public Vector3 LocalScale;
    public Vector3 LocalEulerAngles;
    public TypePoolObject Type;
    public bool IsStraightMask;
    public bool IsStraight;
    public bool IsMirror;
    public bool IsCounterJump;
    public bool IsCounterLongTap;
    public bool IsActiveWithoutPhysics;
    public string Name;
    /// <summary>
    /// TotalY sets the straight mask height and the counter jump offset; TempTotalY sets the height
    /// of the mask's inner child in the play scene.
    /// </summary>
    public float TotalY;
    public float TempTotalY;
    /// <summary>
    /// Distance becomes the height of the long tap barrier's collider.
    /// </summary>
    public float Distance;
    public int IndexJump;
    public int IndexStar;
    public int BeatID;
    /// <summary>
    /// The constructor does not set Percent, so it stays 0 unless assigned; the tutorial circle
    /// skips its text only when it is -1.
    /// </summary>
    public int Percent;
    public RankTapTextType TypeRankTap;
    public PoolElement CircleRateHit;
    /// <summary>
    /// The spawned object, or null while despawned; IsSpawned and the spawn and despawn guards all
    /// test it.
    /// </summary>
    private GameObject GameGO;

    /// <summary>
    /// Starts with zero position, rotation and scale, an empty name and no object; nothing is
    /// spawned until SpawnGameGO or GetGameGO is called.
    /// </summary>
    public PoolElement(TypePoolObject type) {
        Type = type;
        IsMirror = IsStraight = IsStraightMask = IsCounterJump = IsCounterLongTap = IsActiveWithoutPhysics = false;
        LocalPosition = LocalEulerAngles = LocalScale = Vector3.zero;
        GameGO = null;
        CircleRateHit = null;
        Name = string.Empty;
        TotalY = TempTotalY = Distance = 0;
        IndexJump = IndexStar = BeatID = 0;
    }

    /// <summary>
    /// Spawning twice does nothing; the error is logged only when a nonzero debugValue is passed,
    /// so callers can tag where a repeat came from.
    /// </summary>
    public void SpawnGameGO(int debugValue = 0) {
        if (GameGO) {
            if (debugValue != 0)
                Debug.LogError("Already spawned! " + debugValue);
            return;
        }
        // Each case spawns from the pool GetPoolName gives for the type, so DespawnGameGO returns
        // the object to that same pool. GeneralSetup then parents and places it, and the type's
        // setup adjusts it. A type with no case leaves GameGO null.
        switch (Type) {
            case TypePoolObject.LINE_STRAIGHT:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLineStraight).gameObject;
                GeneralSetup();
                SetupFor_LINE_STRAIGHT();
                break;
            case TypePoolObject.LINE_STRAIGHT_MASK:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLineStraightMask).gameObject;
                GeneralSetup();
                SetupFor_LINE_STRAIGHT_MASK();
                break;
            case TypePoolObject.CIRCLE_TUT:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preCircleTutText).gameObject;
                GeneralSetup();
                SetupFor_CIRCLE_TUT();
                break;
            case TypePoolObject.NOTE_CIRCLE:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preCircleNode).gameObject;
                GeneralSetup();
                SetupFor_NOTE_CIRCLE();
                // The collider is switched on after setup because the rate-hit case turns it off
                // on this same pooled prefab.
                GameGO.GetComponent<CircleCollider2D>().enabled = true;
                break;
            case TypePoolObject.CIRLE_RATE_HIT:
                // Reuses the circle note prefab from the same "Circle Node" pool.
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preCircleNode).gameObject;
                GeneralSetup();
                SetupFor_CIRLE_RATE_HIT();
                break;
            case TypePoolObject.CIRCLE_EXPAND_EFFECT:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preCircleExpandEffect).gameObject;
                // The expand effect needs only the common placement.
                GeneralSetup();
                break;
            case TypePoolObject.LINE_JUMP:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLineJump).gameObject;
                GeneralSetup();
                SetupFor_LINE_JUMP();
                break;
            case TypePoolObject.COUNTER_JUMP:
                // Shares the line jump prefab but draws from the "Map" pool, not "Jump".
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLineJump).gameObject;
                GeneralSetup();
                SetupFor_COUNTER_JUMP();
                break;
            case TypePoolObject.JUMP_EFFECT:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preJumpEffect).gameObject;
                GeneralSetup();
                SetupFor_JUMP_EFFECT();
                break;
            case TypePoolObject.JUMP_BARRIER:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preJumpBarrier).gameObject;
                GeneralSetup();
                SetupFor_JUMP_BARRIER();
                break;
            case TypePoolObject.LONG_TAP_JUMP_BARRIER:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preJumpBarrier).gameObject;
                GeneralSetup();
                SetupFor_LONG_TAP_JUMP_BARRIER();
                break;
            case TypePoolObject.LONG_TAP:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLongTapNode).gameObject;
                GeneralSetup();
                SetupFor_LONG_TAP();
                break;
            case TypePoolObject.COUNTER_LONG_TAP:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.preLongTapNode).gameObject;
                GeneralSetup();
                SetupFor_COUNTER_LONG_TAP();
                break;
            case TypePoolObject.PICKUP_POINT_STAR:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.prePickupStar).gameObject;
                GeneralSetup();
                SetupFor_PICKUP_POINT_STAR();
                break;
            case TypePoolObject.PICKUP_POINT_CIRCLE:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.prePickupCircle).gameObject;
                GeneralSetup();
                SetupFor_PICKUP_POINT_CIRCLE();
                break;
            case TypePoolObject.PICKUP_MOVE:
            // Both move pickups share a prefab and setup but are pooled apart, under "Road" and
            // "Canvas UI".
            case TypePoolObject.PICKUP_MOVE_STAR:
                GameGO = PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Spawn(SingletonMono<PlayScene>.Instance.prePickupMove).gameObject;
                GeneralSetup();
                SetupFor_PICKUP_MOVE();
                break;
        }
    }

    /// <summary>
    /// Shop map version: handles only the straight line, straight mask and circle note types, with
    /// prefabs from ShopMapScene, and logs any other type. Its pool names match GetPoolName, so
    /// DespawnGameGO still finds the right pool.
    /// </summary>
    public void SpawnGameGO(GameObject prefab, int debugValue = 0) { // For shop map
        if (GameGO) {
            if (debugValue != 0)
                Debug.LogError("Already spawned! " + debugValue);
            return;
        }
        switch (Type) {
            case TypePoolObject.LINE_STRAIGHT:
                GameGO = PathologicalGames.PoolManager.Pools["Map"].Spawn(SingletonMono<ShopMapScene>.Instance.preLineStraight).gameObject;
                GeneralSetup();
                SetupFor_LINE_STRAIGHT();
                break;
            case TypePoolObject.LINE_STRAIGHT_MASK:
                GameGO = PathologicalGames.PoolManager.Pools["Map"].Spawn(SingletonMono<ShopMapScene>.Instance.preLineStraightMask).gameObject;
                GeneralSetup();
                SetupFor_LINE_STRAIGHT_MASK();
                break;
            case TypePoolObject.NOTE_CIRCLE:
                GameGO = PathologicalGames.PoolManager.Pools["Circle Node"].Spawn(SingletonMono<ShopMapScene>.Instance.preCircleNode).gameObject;
                GeneralSetup();
                SetupFor_NOTE_CIRCLE();
                break;
            default:
                Debug.LogError("Type is not found!");
                break;
        }
    }


    /// <summary>
    /// Returns the object to the pool picked by Type and forgets it, so IsSpawned turns false and
    /// the next spawn takes a fresh pool instance; the layout fields are kept.
    /// </summary>
    public void DespawnGameGO(int debugValue = 0) {
        if (!GameGO) {
            if (debugValue != 0)
                Debug.LogError("GameGo is Null, can't not despawn this! " + debugValue);
            return;
        }

        PathologicalGames.PoolManager.Pools[GetPoolName(Type)].Despawn(GameGO.transform);
        GameGO = null;
    }

    public string GetPoolName(TypePoolObject type) {
        // Chooses by the element's own Type field; an unlisted type logs and gives an empty name.
        switch (Type) {
            case TypePoolObject.LINE_STRAIGHT:
            case TypePoolObject.LINE_STRAIGHT_MASK:
            case TypePoolObject.COUNTER_JUMP:
            case TypePoolObject.COUNTER_LONG_TAP:
                return "Map";
            case TypePoolObject.LINE_JUMP:
            case TypePoolObject.JUMP_EFFECT:
                return "Jump";
            case TypePoolObject.LONG_TAP:
                return "Long Tap Jump";
            case TypePoolObject.JUMP_BARRIER:
                return "Jump Barrier";
            case TypePoolObject.LONG_TAP_JUMP_BARRIER:
                return "Long Tap Barrier";
            case TypePoolObject.NOTE_CIRCLE:
            case TypePoolObject.CIRCLE_TUT:
            case TypePoolObject.CIRLE_RATE_HIT:
            case TypePoolObject.CIRCLE_EXPAND_EFFECT:
                return "Circle Node";
            case TypePoolObject.PICKUP_POINT_STAR:
            case TypePoolObject.PICKUP_POINT_CIRCLE:
                return "Pick-up Point";
            case TypePoolObject.PICKUP_MOVE:
                return "Road";
            case TypePoolObject.PICKUP_MOVE_STAR:
                return "Canvas UI";
            default:
                Debug.LogError("Where pool?");
                return string.Empty;
        }
    }

    private GameObject GetParent() {
        // When the play scene maps this element to a parent element, the parent's object is
        // fetched and spawned first if needed, so spawning a child can spawn its chain of parents.
        if (!SingletonMono<PlayScene>.IsNull() && SingletonMono<PlayScene>.Instance._dictParentOfPoolElement.ContainsKey(this)) {
            var gameGO = SingletonMono<PlayScene>.Instance._dictParentOfPoolElement[this].GetGameGO(true);
            if (gameGO == null) {
                Debug.LogError("Parent has not spawn yet! " + Type + "  " + SingletonMono<PlayScene>.Instance._dictParentOfPoolElement[this].Type);
            }
            return gameGO;
        }
        // Otherwise the object sits directly under the pool's own GameObject, which is always the
        // case in the shop scene.
        return PathologicalGames.PoolManager.Pools[GetPoolName(Type)].gameObject;
    }

    public GameObject GetGameGO(bool spawnWhenNull = true) {
        // With spawnWhenNull false it only logs and returns null.
        if (GameGO == null) {
            if (spawnWhenNull)
                SpawnGameGO();
            else
                Debug.LogError("The GameGO has not spawned yet!");
        }
        return GameGO;
    }

    public bool IsSpawned() {
        return GameGO != null;
    }

    public Vector3 GetGlobalPosition() {
        // Adds only the direct parent's LocalPosition, one level up; the parent's rotation and
        // scale are not applied.
        Vector3 result = LocalPosition;
        if (!SingletonMono<PlayScene>.IsNull() && SingletonMono<PlayScene>.Instance._dictParentOfPoolElement.ContainsKey(this)) {
            result += SingletonMono<PlayScene>.Instance._dictParentOfPoolElement[this].LocalPosition;
        }
        return result;
    }

    private void GeneralSetup() {
        // Parenting comes before the transform values so the stored local position, rotation and
        // scale apply relative to the new parent.
        GameGO.transform.SetParent(GetParent().transform);
        // The first spawn records the pool's name for the object; later spawns write that name
        // back, so the element keeps one name across reused instances.
        if (Name != string.Empty) GameGO.name = Name;
        else Name = GameGO.name;
        GameGO.transform.localPosition = LocalPosition;
        GameGO.transform.localEulerAngles = LocalEulerAngles;
        GameGO.transform.localScale = LocalScale;
        // Sprite swapping applies only while the play scene exists.
        if (!SingletonMono<PlayScene>.IsNull())
            SingletonMono<BackgroundPlay>.Instance.ChangeSprite(this);
    }

    private void SetupFor_LINE_STRAIGHT() {
        // The first sibling is drawn first in UI order, so the line sits under later siblings.
        GameGO.transform.SetAsFirstSibling();
    }

    private void SetupFor_LINE_STRAIGHT_MASK() {
        GameGO.transform.SetAsFirstSibling();
        var rect = GameGO.GetComponent<RectTransform>();
        // Height comes from TotalY, and the collider matches it, shifted up by half; e.g. TotalY
        // 400 gives a collider 400 tall with an offset of 200.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, TotalY);
        var collider = rect.GetComponent<BoxCollider2D>();
        collider.size = rect.sizeDelta;
        collider.offset = new Vector2(0, rect.sizeDelta.y / 2);
        collider.enabled = true;
        // Every part is switched on here, since a pooled instance keeps whatever state its earlier
        // use left.
        GameGO.GetComponent<Image>().enabled = true;
        GameGO.GetComponent<Mask>().enabled = true;
        GameGO.transform.GetChild(0).GetComponent<Image>().enabled = true;
        // The shop scene stops here with the mask on; the play scene turns the mask off and sets
        // the inner child's height to TempTotalY.
        if (SingletonMono<PlayScene>.IsNull()) return;
        GameGO.GetComponent<Mask>().enabled = false;
        GameGO.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(GameGO.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, TempTotalY);
    }

    private void SetupFor_COUNTER_LONG_TAP() {
        // Inside a straight mask the label sits half the parent's height below it; otherwise it
        // uses a fixed offset.
        if (!IsStraightMask)
            GameGO.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -196.29684f, 0);
        else
            GameGO.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -GetParent().GetComponent<RectTransform>().sizeDelta.y / 2, 0);
        GameGO.transform.GetComponentInChildren<Text>().text = "RELEASE";
        // The first child's colour and the third child's visibility are reset because a pooled
        // instance keeps earlier changes; the checks skip writes that would change nothing.
        if (GameGO.transform.GetChild(0).GetComponent<Image>().color != Color.white)
            GameGO.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        if (GameGO.transform.GetChild(2).gameObject.activeSelf)
            GameGO.transform.GetChild(2).gameObject.SetActive(false);
        var collider = GameGO.GetComponent<BoxCollider2D>();
        collider.offset = new Vector2(0, -15.2f);
        collider.size = new Vector2(collider.size.x, 252.2f);
        SingletonMono<PlayScene>.Instance.EditLongTapTut(GameGO, IsStraight, IsMirror);
    }

    /// <summary>
    /// Drawn behind its siblings, with the tutorial adjusted for straight and mirrored layouts,
    /// then the same colour and third-child reset as the counter case.
    /// </summary>
    private void SetupFor_LONG_TAP() {
        GameGO.transform.SetAsFirstSibling();
        SingletonMono<PlayScene>.Instance.EditLongTapTut(GameGO, IsStraight, IsMirror);
        if (GameGO.transform.GetChild(0).GetComponent<Image>().color != Color.white)
            GameGO.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        if (GameGO.transform.GetChild(2).gameObject.activeSelf)
            GameGO.transform.GetChild(2).gameObject.SetActive(false);
    }

    private void SetupFor_LONG_TAP_JUMP_BARRIER() {
        // The collider is 130 wide and Distance tall, and the barrier starts inactive.
        GameGO.GetComponent<BoxCollider2D>().size = new Vector2(130, Distance);
        GameGO.SetActive(false);
    }

    private void SetupFor_COUNTER_JUMP() {
        // Moves the counter down by half of TotalY; e.g. TotalY 300 gives y = -150.
        GameGO.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -TotalY / 2, 0);
    }

    private void SetupFor_LINE_JUMP() {
        GameGO.transform.SetAsFirstSibling();
    }

    private void SetupFor_JUMP_BARRIER() {
        // Like the long tap barrier but with a fixed height; it also starts inactive.
        GameGO.GetComponent<BoxCollider2D>().size = new Vector2(130, 157.03748f);
        GameGO.SetActive(false);
    }

    private void SetupFor_JUMP_EFFECT() {
        SingletonMono<PlayScene>.Instance.EditJumpTut(GameGO, IsStraight, IsMirror);
        GameGO.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -95.68f, 0);
        // Passes the jump index and the parent's z rotation; GetParent may spawn the parent first.
        GameGO.GetComponent<JumpPoint>().BindData(IndexJump, GetParent().transform.localEulerAngles.z);
        if (GameGO.GetComponent<Image>().color != Color.white)
            GameGO.GetComponent<Image>().color = Color.white;
        if (GameGO.transform.GetChild(0).GetComponent<Image>().color != Color.white)
            GameGO.transform.GetChild(0).GetComponent<Image>().color = Color.white;
    }

    private void SetupFor_PICKUP_POINT_STAR() {
        var script = GameGO.GetComponent<PickupPointStar>();
        script.IndexStar = IndexStar;
        // IsActiveWithoutPhysics is a one-shot flag: it is cleared after use, so the next spawn of
        // this element goes through Active.
        if (IsActiveWithoutPhysics) {
            script.ActiveWithoutPhysics();
            IsActiveWithoutPhysics = false;
        } else
            script.Active();
    }

    private void SetupFor_PICKUP_POINT_CIRCLE() {
        var script = GameGO.GetComponent<PickupPointNote>();
        // The beat index is set before Active runs.
        script.IndexBeat = BeatID;
        script.Active();
    }

    private void SetupFor_PICKUP_MOVE() {
        // Treats LocalPosition as a world position, replacing the local placement GeneralSetup
        // applied.
        GameGO.transform.position = LocalPosition;
        GameGO.transform.SetAsFirstSibling();
        GameGO.GetComponent<PickupPointMove>().MoveToTarget(SingletonMono<PlayCompleteBar>.Instance.character, this);
        // The trail is cleared after the move so a reused instance does not draw a streak from
        // where it last was.
        GameGO.GetComponent<TrailRenderer>().Clear();
    }

    /// <summary>
    /// The rate-hit setup turns this same pooled prefab into a Filled image without a live
    /// collider, so the type is set back to Simple, and in the play scene the collider back on,
    /// when it is reused as a note.
    /// </summary>
    private void SetupFor_NOTE_CIRCLE() {
        // The last sibling draws on top of the others.
        GameGO.transform.SetAsLastSibling();
        Image image = GameGO.GetComponent<Image>();
        if (image.type != Image.Type.Simple)
            image.type = Image.Type.Simple;
    }

    private void SetupFor_CIRLE_RATE_HIT() {
        // The rate-hit copy is the note prefab with its collider off, so it only draws and is never
        // hit as a note. The collider stays, for the pool hands this object out as a note again.
        GameGO.GetComponent<CircleCollider2D>().enabled = false;
        Image image = GameGO.GetComponent<Image>();
        image.type = Image.Type.Filled;
        image.fillClockwise = true;
        image.fillOrigin = (int)Image.Origin360.Top;
        image.fillAmount = 0;
        GameGO.transform.SetAsLastSibling(); // Make circle rate display over the circle node
    }

    private void SetupFor_CIRCLE_TUT() {
        // e.g. Percent 75 shows "75%"; -1 leaves the text as it was.
        if (Percent != -1) {
            GameGO.GetComponent<UnityEngine.UI.Text>().text = "" + Percent + "%";
        }
    }
}
