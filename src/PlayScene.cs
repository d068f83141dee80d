using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using EazyTools.SoundManager;
using DataManager;

/// <summary>
/// The Play scene's controller. The path is built from the song's beats as ShopMapScene builds it
/// and moves under the character in step with the song's time. The character runs along its leg
/// until the action at the next node is done, then turns onto the next leg at the node's time.
/// Without the action it runs on straight off the path, and CharacterPhysics ends the game.
/// </summary>
public class PlayScene : SingletonMono<PlayScene>
{
    public static Camera MainCamera;

    public PlayStatus Status = PlayStatus.LOAD_ASSETS;

    [Header("Character")]
    public float[] CharacterScale;
    public GameObject[] preCharacter;

    [Header("Canvas")]
    public GameObject canvasCharacter;
    public GameObject canvasGameplay;
    public GameObject canvasUI;
    public GameObject ndMoveObject;

    [Header("UI")]
    public RankTapText rankTapText;
    public GameObject tapToStartTxt;
    public ContinueController continueController;

    [Header("Tutorial")]
    public Animator tutHandCircleAnim;
    public HandTutorial handTutorial;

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

    private const float LINE_LENGTH = 392.5937f;
    // One full piece per 0.65 s of the song, as in ShopMapScene.
    private const float SPEED = LINE_LENGTH / 0.65f;
    // The gap of a jump leg, as long as the jump barrier that bridges it.
    private const float JUMP_GAP = 157.03748f;
    private const float TAP_RANGE = 0.2f;
    private const float GREAT_RANGE = 0.1f;
    private const float PERFECT_RANGE = 0.05f;
    private const float HAND_X = 150f;

    /// <summary>
    /// The node times: each beat, with the last node at the song's end instead of the last beat.
    /// </summary>
    private List<float> _listBeat = new List<float>();
    private List<NodeData> _listNodes = new List<NodeData>();
    private List<PoolElement> _listPoolElement = new List<PoolElement>();
    private List<PoolElement> _spawnedList = new List<PoolElement>();
    // Per node: the barrier its jump or hold raises, and the counter that ends its hold.
    private PoolElement[] _barriers;
    private PoolElement[] _counters;
    private PoolElement[] _pickupStars = new PoolElement[3];
    private int _poolUpdateIndex;
    private float _distanceToSpawn;

    private Character _character;
    private PlayValue _playValue;
    private PlayCompleteBar _completeBar;
    private SongManager _songManager;
    private int _indexBeat;
    private bool _isDoneThisBeat;
    private int _indexActionStarted = -1;
    private bool _isTutorial;
    private bool _isWaitingTutorial;
    private PlayStatus _statusBeforePause;
    private float _startTime;
    private int _accuracySum;
    private int _accuracyCount;

    #region EVENT MONOBEHAVIOUR
    void Start()
    {
        MainCamera = Camera.main;
        MainCamera.GetComponent<CameraPlay>().Reset();
        _playValue = GetComponent<PlayValue>();
        _completeBar = SingletonMono<PlayCompleteBar>.Instance;
        _songManager = SingletonMono<SongManager>.Instance;
        _isTutorial = DataTutorial.GetTutorialPlay();
        tutHandCircleAnim.gameObject.SetActive(_isTutorial);

        PlayCompleteBar.CharacterID = GameValue.CharacterSelected == -1 ? Random.Range(0, preCharacter.Length) : GameValue.CharacterSelected;
        _character = Instantiate(preCharacter[PlayCompleteBar.CharacterID], canvasCharacter.transform).GetComponent<Character>();
        _character.ID = PlayCompleteBar.CharacterID;
        _character.Reset(false);
        _completeBar.ChangeCharacterIcon();

        string fileName = AssetsDownload.getBeatFilename(GameValue.CurrentMusicID, MusicModel.List[GameValue.CurrentMusicID].Name);
        foreach (string line in File.ReadAllLines(fileName))
        {
            if (line.Trim().Length > 0)
                _listBeat.Add(float.Parse(line));
        }
        _listBeat[_listBeat.Count - 1] = _songManager.GetDuration();
        GenerateMap();

        _completeBar.BindDataSongDuration();
        _completeBar.BindDataBeat();
        _distanceToSpawn = canvasGameplay.GetComponent<RectTransform>().rect.height * 2;
        MoveToTime(0);
        ResetPool();
        Status = PlayStatus.TAP_TO_START;
    }

    void Update()
    {
        switch (Status)
        {
            case PlayStatus.TAP_TO_START:
                if (Input.GetMouseButtonDown(0))
                    StartRun();
                break;
            case PlayStatus.PAUSE:
                if (Input.GetMouseButtonDown(0))
                    ResumeRun();
                break;
            case PlayStatus.PLAY:
            case PlayStatus.TUTORIAL:
                UpdateRun();
                break;
        }
    }

    /// <summary>
    /// The run stops where it is while the app is away; a tap afterwards goes on.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause || (Status != PlayStatus.PLAY && Status != PlayStatus.TUTORIAL))
            return;
        _statusBeforePause = Status;
        Status = PlayStatus.PAUSE;
        _songManager.Pause();
        rankTapText.Pause();
        SingletonMono<VideoRecorder>.Instance.PauseRecord();
        tapToStartTxt.SetActive(true);
    }
    #endregion

    #region RUN
    private void StartRun()
    {
        Status = _isTutorial ? PlayStatus.TUTORIAL : PlayStatus.PLAY;
        tapToStartTxt.SetActive(false);
        _character.EnableTrail();
        _character.EnableAnimator();
        _songManager.PlayAt(GameValue.CurrentClip, false, _startTime);
        SingletonMono<VideoRecorder>.Instance.Record();
    }

    private void ResumeRun()
    {
        Status = _statusBeforePause;
        tapToStartTxt.SetActive(false);
        if (!_isWaitingTutorial)
            _songManager.Resume();
        rankTapText.Resume();
        SingletonMono<VideoRecorder>.Instance.ResumeRecord();
    }

    private void UpdateRun()
    {
        float time = _songManager.GetSourceTime();
        int last = _listBeat.Count - 1;
        // The song's end: its time falls back to 0 once it has played out.
        if (_indexBeat == last && (time >= _listBeat[last] || !_songManager.source.isPlaying))
        {
            Win();
            return;
        }
        if (_isDoneThisBeat && time >= _listBeat[_indexBeat])
        {
            _indexBeat++;
            _isDoneThisBeat = false;
        }
        // The tutorial stops the song at each node until the player does its action.
        if (Status == PlayStatus.TUTORIAL && !_isWaitingTutorial && !_isDoneThisBeat && _indexActionStarted != _indexBeat
            && _indexBeat < last && time >= _listBeat[_indexBeat])
        {
            _isWaitingTutorial = true;
            _songManager.Pause();
            handTutorial.ShowHandCircle();
        }
        MoveToTime(time);

        if (Input.GetMouseButtonDown(0))
            OnTouchDown(time);
        if (Input.GetMouseButtonUp(0))
            ReleaseLongTap();
        UpdatePool();
    }

    /// <summary>
    /// The character is on the leg that ends at the next node, running past it while that node's
    /// action is not done.
    /// </summary>
    private void MoveToTime(float time)
    {
        Vector3 from = _indexBeat == 0 ? Vector3.zero : _listNodes[_indexBeat - 1].Position;
        float fromTime = _indexBeat == 0 ? 0f : _listBeat[_indexBeat - 1];
        float angle = _listNodes[_indexBeat].CharacterRotation;
        ndMoveObject.transform.localPosition = (from + Direction(angle) * (time - fromTime) * SPEED) * -1;
        _character.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    private void OnTouchDown(float time)
    {
        int index = _indexBeat;
        if (_isDoneThisBeat || _indexActionStarted == index)
            return;
        float offset = time - _listBeat[index];
        switch (_listNodes[index].NodeType)
        {
            case NodeType.TAP:
                if (Mathf.Abs(offset) > TAP_RANGE)
                    return;
                SetDoneThisBeat();
                ShowRankTap(GetRank(offset));
                break;
            case NodeType.JUMP:
                if (!_character.IsReadyJump)
                    return;
                // Character.Jump marks the beat done when it lands.
                _indexActionStarted = index;
                _barriers[index].GetGameGO(true).SetActive(true);
                _character.Jump();
                ShowRankTap(GetRank(offset));
                break;
            case NodeType.LONG_TAP:
                if (!_character.IsReadyLongTap)
                    return;
                _indexActionStarted = index;
                _barriers[index].GetGameGO(true).SetActive(true);
                _character.IsOnLongTap = true;
                _character.JumpHold();
                // The hold is ranked by its press once its counter releases it.
                _counters[index].TypeRankTap = GetRank(offset);
                break;
            default:
                return;
        }
        if (_isWaitingTutorial)
        {
            _isWaitingTutorial = false;
            _songManager.Resume();
        }
    }

    private RankTapTextType GetRank(float offset)
    {
        offset = Mathf.Abs(offset);
        return offset <= PERFECT_RANGE ? RankTapTextType.PERFECT : offset <= GREAT_RANGE ? RankTapTextType.GREAT : RankTapTextType.COOL;
    }

    /// <summary>
    /// The song's accuracy is the mean of its ranks: PERFECT 100, GREAT 80, COOL 60.
    /// </summary>
    private void ShowRankTap(RankTapTextType rank)
    {
        rankTapText.Show(rank.ToString(), rank);
        CancelInvoke(nameof(HideRankTap));
        Invoke(nameof(HideRankTap), 0.5f);
        _accuracySum += rank == RankTapTextType.PERFECT ? 100 : rank == RankTapTextType.GREAT ? 80 : 60;
        _accuracyCount++;
    }

    private void HideRankTap()
    {
        rankTapText.Disappear();
    }

    public void SetDoneThisBeat()
    {
        _isDoneThisBeat = true;
    }

    /// <summary>
    /// Lets the held character go: by the player's release, which drops it if it comes before the
    /// counter, or by the counter itself.
    /// </summary>
    public void ReleaseLongTap()
    {
        if (!_character.IsOnLongTap)
            return;
        _character.IsOnLongTap = false;
        _barriers[_indexActionStarted].GetGameGO(true).SetActive(false);
        _character.JumpRelease(true);
    }

    /// <summary>
    /// The hold carried the character past its own node without a turn, so the release node is
    /// next, its action already done.
    /// </summary>
    public void IncreaseIndexBeatAfterLongTap()
    {
        _indexBeat++;
    }

    public void CalculateLongTap(PoolElement counterLongTap)
    {
        ShowRankTap(counterLongTap.TypeRankTap);
    }

    private void Win()
    {
        Status = PlayStatus.GAME_OVER;
        _completeBar.Reach_Star_3();
        if (_isTutorial)
            DataTutorial.SetTutorialPlay(false);
        SaveCurrentValueStatus();
        ContinueController.CheckUnlockNextSong();
        SingletonMono<VideoRecorder>.Instance.StopRecord(false);
        _character.WinAnimation(() => PopupSharing.Activate());
    }

    public void GameOver()
    {
        Status = PlayStatus.GAME_OVER;
        _songManager.Stop();
        SingletonMono<VideoRecorder>.Instance.StopRecord(true);
        _character.DieAnimation(() => continueController.Activate(_playValue.isAchieved_1_Star));
    }

    /// <summary>
    /// Goes on from the last star's node after a lost run; the stars reached show there but cannot
    /// be picked up again. The character's contacts start from none, as its reactivation enters
    /// each one again.
    /// </summary>
    public void Continue()
    {
        int index = _playValue.isAchieved_2_Star ? PlayCompleteBar.milestone_2_beat_index : PlayCompleteBar.milestone_1_beat_index;
        _pickupStars[1].IsActiveWithoutPhysics = true;
        _pickupStars[2].IsActiveWithoutPhysics = _playValue.isAchieved_2_Star;
        _indexBeat = index + 1;
        _isDoneThisBeat = false;
        _indexActionStarted = -1;
        _startTime = _listBeat[index];
        _character.Reset(false);
        _character.gameObject.SetActive(true);
        MoveToTime(_startTime);
        ResetPool();
        _completeBar.ResetFromParticularPoint();
        Status = PlayStatus.TAP_TO_START;
        tapToStartTxt.SetActive(true);
    }

    /// <summary>
    /// Keeps the song's best stars and accuracy.
    /// </summary>
    public void SaveCurrentValueStatus()
    {
        int id = GameValue.CurrentMusicID;
        int stars = (_playValue.isAchieved_1_Star ? 1 : 0) + (_playValue.isAchieved_2_Star ? 1 : 0) + (_playValue.isAchieved_3_Star ? 1 : 0);
        if (stars > DataMusic.GetStarAchieved(id))
            DataMusic.SetStarAchieved(id, stars);
        int accuracy = _accuracyCount == 0 ? 0 : _accuracySum / _accuracyCount;
        if (accuracy > DataMusic.GetSongAccuracy(id))
            DataMusic.SetSongAccuracy(id, accuracy);
        SyncManager.Set();
    }

    public void OnHome()
    {
        SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
        _songManager.Stop();
        SingletonMono<VideoRecorder>.Instance.StopRecord(true);
        SceneManager.LoadScene("Home");
    }
    #endregion

    #region MAP
    private static Vector3 Direction(float angle)
    {
        return new Vector3(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0);
    }

    private PoolElement CreateTransformPool(TypePoolObject type, Vector3 position, float angle, PoolElement parent = null)
    {
        PoolElement element = new PoolElement(type);
        element.LocalScale = Vector3.one;
        element.LocalEulerAngles = new Vector3(0, 0, angle);
        if (parent != null)
            _dictParentOfPoolElement[element] = parent;
        else
            element.LocalPosition = position;
        _listPoolElement.Add(element);
        return element;
    }

    /// <summary>
    /// Builds the path as ShopMapScene.GenerateMap does: a circle node on each beat, straight and
    /// diagonal legs in turn. Which nodes are jumps and which long holds follows from the gap to
    /// the next beat: 1.5 s or more is a long hold, 1.0 s or more a jump, shorter a tap. The node
    /// after a hold is its release, and the last two nodes stay taps. A jump or a hold goes
    /// straight on: its leg has a gap that its barrier bridges (the whole leg for a hold).
    /// </summary>
    private void GenerateMap()
    {
        int count = _listBeat.Count;
        _barriers = new PoolElement[count];
        _counters = new PoolElement[count];
        CreateTransformPool(TypePoolObject.NOTE_CIRCLE, Vector3.zero, 0).LocalScale = Vector3.one * 1.831721f;
        PlayCompleteBar.milestone_1_beat_index = PlayCompleteBar.milestone_2_beat_index = -1;

        Vector3 position = Vector3.zero;
        bool horizontal = true;
        bool diagonalWay = Random.Range(0, 2) == 0;
        // Only themes 0 and 2 mirror every other full straight piece.
        bool hasFlip = DataBackground.getMapSelected() == 0 || DataBackground.getMapSelected() == 2;
        NodeType previous = NodeType.TAP;
        int indexJump = 0;

        for (int i = 0; i < count; i++)
        {
            float length = (_listBeat[i] - (i == 0 ? 0 : _listBeat[i - 1])) * SPEED;
            float angle = horizontal ? 0 : (diagonalWay ? 45 : -45);
            Vector3 direction = Direction(angle);
            bool isMirror = !horizontal && diagonalWay;

            if (previous == NodeType.LONG_TAP)
            {
                PoolElement barrier = CreateTransformPool(TypePoolObject.LONG_TAP_JUMP_BARRIER, position + direction * length / 2, angle);
                barrier.Distance = length;
                _barriers[i - 1] = barrier;
            }
            else
            {
                float from = 0;
                if (previous == NodeType.JUMP)
                {
                    PoolElement line = CreateTransformPool(TypePoolObject.LINE_JUMP, position, angle);
                    PoolElement jumpPoint = CreateTransformPool(TypePoolObject.JUMP_EFFECT, Vector3.zero, 0, line);
                    jumpPoint.IndexJump = indexJump++;
                    jumpPoint.IsStraight = horizontal;
                    jumpPoint.IsMirror = isMirror;
                    _barriers[i - 1] = CreateTransformPool(TypePoolObject.JUMP_BARRIER, position + direction * JUMP_GAP / 2, angle);
                    from = JUMP_GAP;
                }
                PoolElement first = CreateLine(position + direction * from, direction, angle, horizontal && hasFlip, length - from);
                float firstLength = first.Type == TypePoolObject.LINE_STRAIGHT_MASK ? first.TotalY : LINE_LENGTH;
                if (previous == NodeType.JUMP)
                {
                    CreateTransformPool(TypePoolObject.COUNTER_JUMP, Vector3.zero, 0, first).TotalY = firstLength;
                }
                else if (previous == NodeType.COUNTER_LONG_TAP)
                {
                    PoolElement counter = CreateTransformPool(TypePoolObject.COUNTER_LONG_TAP, Vector3.zero, 0, first);
                    counter.Name = "Counter Long Tap";
                    counter.IsStraightMask = first.Type == TypePoolObject.LINE_STRAIGHT_MASK;
                    counter.IsStraight = horizontal;
                    counter.IsMirror = isMirror;
                    _counters[i - 2] = counter;
                }
            }
            if (_isTutorial)
            {
                for (int percent = 25; percent < 100; percent += 25)
                    CreateTransformPool(TypePoolObject.CIRCLE_TUT, position + direction * length * percent / 100, 0).Percent = percent;
            }

            position += direction * length;
            PoolElement circle = CreateTransformPool(TypePoolObject.NOTE_CIRCLE, position, angle);
            circle.LocalScale = Vector3.one * (i == count - 1 ? 1.831721f : 0.9f);

            float gap = i + 1 < count ? _listBeat[i + 1] - _listBeat[i] : 0;
            NodeType type = previous == NodeType.LONG_TAP ? NodeType.COUNTER_LONG_TAP
                : i >= count - 2 ? NodeType.TAP
                : gap >= 1.5f ? NodeType.LONG_TAP : gap >= 1.0f ? NodeType.JUMP : NodeType.TAP;
            if (type == NodeType.LONG_TAP)
            {
                PoolElement longTap = CreateTransformPool(TypePoolObject.LONG_TAP, position, angle);
                longTap.IsStraight = horizontal;
                longTap.IsMirror = isMirror;
            }
            if (i < count - 1)
                CreatePickup(i, type, position);

            _listNodes.Add(new NodeData { GO = circle, Position = position, CharacterRotation = angle, NodeType = type, ID = i });
            previous = type;
            if (type != NodeType.JUMP && type != NodeType.LONG_TAP)
            {
                horizontal = !horizontal;
                if (!horizontal)
                    diagonalWay = !diagonalWay;
            }
        }
    }

    /// <summary>
    /// The stars lie on the first taps from a third and two thirds of the nodes on; notes lie on
    /// the other nodes.
    /// </summary>
    private void CreatePickup(int index, NodeType type, Vector3 position)
    {
        int indexStar = 0;
        if (type == NodeType.TAP && PlayCompleteBar.milestone_1_beat_index == -1 && index >= _listBeat.Count / 3)
        {
            indexStar = 1;
            PlayCompleteBar.milestone_1_beat_index = index;
            PlayCompleteBar.milestone_1_value = _listBeat[index];
        }
        else if (type == NodeType.TAP && PlayCompleteBar.milestone_2_beat_index == -1 && index >= _listBeat.Count * 2 / 3)
        {
            indexStar = 2;
            PlayCompleteBar.milestone_2_beat_index = index;
            PlayCompleteBar.milestone_2_value = _listBeat[index];
        }
        PoolElement pickup = CreateTransformPool(indexStar > 0 ? TypePoolObject.PICKUP_POINT_STAR : TypePoolObject.PICKUP_POINT_CIRCLE, position, 0);
        pickup.IndexStar = indexStar;
        pickup.BeatID = index;
        if (indexStar > 0)
            _pickupStars[indexStar] = pickup;
    }

    /// <summary>
    /// Full pieces, then one masked piece cut to what is left. Returns the first piece.
    /// </summary>
    private PoolElement CreateLine(Vector3 position, Vector3 direction, float angle, bool hasFlip, float length)
    {
        PoolElement first = null;
        bool flip = false;
        while (length > 0f)
        {
            bool isFull = length >= LINE_LENGTH;
            bool isFlipped = flip && isFull;
            // A mirrored piece is anchored at its far end, so it still covers the same span.
            PoolElement line = CreateTransformPool(isFull ? TypePoolObject.LINE_STRAIGHT : TypePoolObject.LINE_STRAIGHT_MASK, isFlipped ? position + direction * LINE_LENGTH : position, angle);
            line.LocalScale = new Vector3(1, isFlipped ? -1 : 1, 1);
            if (!isFull)
                line.TotalY = line.TempTotalY = length;
            if (first == null)
                first = line;
            flip = hasFlip && !flip;
            position += direction * Mathf.Min(length, LINE_LENGTH);
            length -= LINE_LENGTH;
        }
        return first;
    }

    private void ResetPool()
    {
        foreach (PoolElement element in _spawnedList)
            element.DespawnGameGO();
        _spawnedList.Clear();
        _poolUpdateIndex = 0;
        UpdatePool();
    }

    /// <summary>
    /// Pieces within two canvas heights of the character are kept spawned, as in ShopMapScene's
    /// pool pass. The pieces are in path order, so the scan stops at the first one ahead of range.
    /// </summary>
    private void UpdatePool()
    {
        float y = -ndMoveObject.transform.localPosition.y;
        _spawnedList.RemoveAll(element =>
        {
            if (Mathf.Abs(element.GetGlobalPosition().y - y) < _distanceToSpawn)
                return false;
            element.DespawnGameGO();
            return true;
        });
        for (; _poolUpdateIndex < _listPoolElement.Count; _poolUpdateIndex++)
        {
            PoolElement element = _listPoolElement[_poolUpdateIndex];
            float distance = element.GetGlobalPosition().y - y;
            if (distance >= _distanceToSpawn)
                break;
            if (distance > -_distanceToSpawn && !element.IsSpawned())
            {
                element.SpawnGameGO();
                _spawnedList.Add(element);
            }
        }
    }

    public PoolElement GetSpawnedPoolElement(GameObject gameGO, TypePoolObject type)
    {
        return _spawnedList.Find(item => item.Type == type && item.GetGameGO(false) == gameGO);
    }

    public void CreatePickupMove(Vector3 position, bool isStar)
    {
        PoolElement element = new PoolElement(isStar ? TypePoolObject.PICKUP_MOVE_STAR : TypePoolObject.PICKUP_MOVE);
        element.LocalPosition = position;
        element.LocalScale = Vector3.one;
        element.SpawnGameGO();
    }
    #endregion

    #region TUTORIAL
    public void EditJumpTut(GameObject gameGO, bool isStraight, bool isMirror)
    {
        EditTut(gameGO.transform.Find("Hand"), isStraight, isMirror);
    }

    public void EditLongTapTut(GameObject gameGO, bool isStraight, bool isMirror)
    {
        EditTut(gameGO.transform.Find("Hand"), isStraight, isMirror);
    }

    /// <summary>
    /// The hand beside a jump or hold piece shows in the tutorial only, on the side a diagonal
    /// leans away from, and upright.
    /// </summary>
    private void EditTut(Transform hand, bool isStraight, bool isMirror)
    {
        hand.gameObject.SetActive(_isTutorial);
        hand.localPosition = new Vector3(isMirror ? -HAND_X : HAND_X, 0, 0);
        hand.localEulerAngles = new Vector3(0, 0, isStraight ? 0 : (isMirror ? -45 : 45));
    }
    #endregion
}
