/*
 * Builds a scrolling preview path from a song's beat file and plays it in a loop, inside a shop
 * screen where four map skins are browsed, bought with coins and selected. GenerateMap turns beat
 * times into a list of PoolElement records holding positions, scales and angles. PoolUpdate
 * creates GameObjects only for records within two canvas heights of the view and removes the rest.
 * MoveNodeMap tweens the container node from circle to circle, with each tween lasting one beat
 * interval, and restarts from the first node after the last one. The next/previous/unlock handlers
 * change _mapIndex and restyle the spawned objects and the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System;
using System.Text;
using DataManager;

public class ShopMapScene : SingletonMono<ShopMapScene>
{
  [Header("Reference")]
  public Sprite[] sprBgIcon;
  public Vector2[] vectLineSize;
  public Sprite[] sprMapLine;
  public Sprite[] sprMapCircle;
  public Sprite[] sprMapStart;

  [Header("Texture Reference")]
  public Sprite sprBlueButton;
  public Sprite sprRedButton;
  public Sprite sprGrayButton;

  [Header("Prefab Reference")]
  public GameObject preLineStraight;
  public GameObject preLineStraightMask;
  public GameObject preLineStraightMaskReverse;
  public GameObject preCircleNode;

  [Header("Node Container")]
  public GameObject ndMoveObject;
  public GameObject ndMap;
  public GameObject ndCircleNode;
  public GameObject ndCoin;

  [Header("UI")]
  public Image bgIconImg;
  public Button nextBtn;
  public Button previousBtn;
  public Button unlockBtn;
  public Text priceTxt;

  /// <summary>
  /// One beat time per line of the beat file, and one _listNodes entry per beat, so the two lists
  /// share indices.
  /// </summary>
  private List<float> _listBeat;
  private List<NodeData> _listNodes;
  private GameObject _character;
  private int _mapIndex;
  private float _songDuration;

  /// <summary>
  /// Every path record in creation order, which runs upward along y. _spawnedList is the subset
  /// that currently has a GameObject.
  /// </summary>
  private List<PoolElement> _listPoolElement;
  List<PoolElement> _spawnedList = new List<PoolElement>();
  /// <summary>
  /// The forward scan in PoolUpdate resumes from this index, which is the last element it spawned.
  /// </summary>
  private int _poolUpdateIndex;
  /// <summary>
  /// Once ndMoveObject's local y falls to this value, another pool pass is started.
  /// </summary>
  private float _nextMoveObjectPostionToUpdatePool;
  private float _distanceToSpawn;
  private Coroutine _poolUpdate;
  private RectTransform _rectTransformOfMoveObject;

  public RectTransform rectTransformOfCanvasBackground;

  private float time;

  private void Start()
  {
    // The lists must exist before Reset, because ReadMapData appends to them.
    _listBeat = new List<float>();
    _listNodes = new List<NodeData>();
    _character = GameObject.FindWithTag("Character");
    _listPoolElement = new List<PoolElement>();
    _mapIndex = DataBackground.getMapSelected();

    Reset();

    SingletonMono<Sounds>.Instance.Initalize();
    SingletonMono<AdManager>.Instance.Init();
  }

  private void Reset()
  {
    Supports.DeleteChildren(ndMap.transform);

    if (GameValue.CurrentMusicID == -1)
    {
      // With no current track, a fixed 84-second duration and track 0 are used, because there is
      // no loaded clip to read a length from.
      _songDuration = 84;

      GameValue.CurrentMusicID = 0;
      ReadMapData(0, "Dance Night Away");
    }
    else
    {
      _songDuration = GameValue.CurrentClip.length;
      ReadMapData(GameValue.CurrentMusicID, MusicModel.List[GameValue.CurrentMusicID].Name);
    }

    ResetAndStartPool();
  }

  private void OnDestroy()
  {
    this.StopUpdatePool();
  }


  private PoolElement CreateTransformPool(TypePoolObject type)
  {
    PoolElement element = new PoolElement(type);
    _listPoolElement.Add(element);
    return element;
  }

  private void ResetAndStartPool()
  {
    // Does nothing when GenerateMap has produced no records.
    if (_listPoolElement.Count == 0)
    {
      return;
    }

    // Any running pass is stopped first, and all GameObjects are despawned, so the scan restarts
    // at index 0 and the container is back at the origin.
    StopUpdatePool();

    _poolUpdateIndex = 0;
    _nextMoveObjectPostionToUpdatePool = 0.0f;

    foreach (PoolElement item in _listPoolElement)
    {
      if (item.IsSpawned())
      {
        item.DespawnGameGO();
      }
    }

    _rectTransformOfMoveObject = ndMoveObject.GetComponent<RectTransform>();
    _spawnedList.Clear();
    // The visible band is twice the canvas height, measured from the container's origin in both
    // directions.
    this._distanceToSpawn = this.rectTransformOfCanvasBackground.rect.height * 2;
    _poolUpdate = StartCoroutine(PoolUpdate());
  }

  private bool IsVisibleInGameplay(PoolElement element)
  {
    // The element's y plus the container's y gives its offset in view. For example, an element at
    // 1000 with the container at -800 sits at 200 and is spawned when the band is wider than that.
    return Math.Abs(element.LocalPosition.y + _rectTransformOfMoveObject.localPosition.y) < _distanceToSpawn;
  }

  private void CheckUpdatePoolOncharacterMove()
  {
    // Only one pass runs at a time, because PoolUpdate clears _poolUpdate through StopUpdatePool
    // when it finishes.
    if (_poolUpdate == null)
    {
      if (_rectTransformOfMoveObject.localPosition.y <= _nextMoveObjectPostionToUpdatePool)
      {
        _poolUpdate = StartCoroutine(PoolUpdate());
      }
    }
  }

  private IEnumerator PoolUpdate()
  {
    //CheckIfOutOfVisibleArea
    foreach (PoolElement element in _spawnedList)
    {
      // CheckIfOutOfVisibleArea
      if (!IsVisibleInGameplay(element))
      {
        element.DespawnGameGO();
      }
      yield return null;
    }

    //Remove
    _spawnedList.RemoveAll((PoolElement element) =>
    {
      return !element.IsSpawned();
    });

    yield return null;

    // AddIfIntoVisibleArea
    for (int i = _poolUpdateIndex; i < _listPoolElement.Count; i++)
    {
      if (IsVisibleInGameplay(_listPoolElement[i]))
      {
        if (!_listPoolElement[i].IsSpawned())
        {
          _listPoolElement[i].SpawnGameGO(GetPrefab(_listPoolElement[i].Type));
          // Styling happens right after spawning, so elements that appear later pick up the
          // current map skin.
          ChangeSprite(_listPoolElement[i]);
          _spawnedList.Add(_listPoolElement[i]);
          _poolUpdateIndex = i;
        }
      }
      else
      {
        if (i + 1 < _listPoolElement.Count)
        {
          // The threshold comes from the element after the first invisible one. With a band of
          // 3840 and that element at y=5000, the next pass starts when the container reaches
          // -1160.
          _nextMoveObjectPostionToUpdatePool = _distanceToSpawn - _listPoolElement[i + 1].LocalPosition.y;
        }
        else
        {
          _nextMoveObjectPostionToUpdatePool = 0.0f;
        }

        break;
      }
      yield return null;
    }
    StopUpdatePool();
  }

  private GameObject GetPrefab(TypePoolObject type)
  {
    switch (type)
    {
      case TypePoolObject.LINE_STRAIGHT:
        return this.preLineStraight;
      case TypePoolObject.LINE_STRAIGHT_MASK:
        return this.preLineStraightMask;
      case TypePoolObject.NOTE_CIRCLE:
        return this.preCircleNode;
      default:
        {
          // Any type without a prefab here logs an error and returns null.
          Debug.LogError("Not found prefab!");
          return null;
        }
    }
  }

  private void StopUpdatePool()
  {
    if (_poolUpdate != null)
    {
      StopCoroutine(_poolUpdate);
      _poolUpdate = null;
    }
  }

  public PoolElement GetSpawnedPoolElement(GameObject go, TypePoolObject type)
  {
    return _listPoolElement.Find(delegate (PoolElement item)
    {
      // Matches only elements that are currently spawned, with both the GameObject and the type
      // equal.
      return item.IsSpawned() && item.GetGameGO(true) == go && item.Type == type;
    });
  }

  private void GenerateMap()
  {
    // A large start circle at the origin. It has no NodeData entry, so node 0 is the first beat's
    // circle.
    PoolElement go = CreateTransformPool(TypePoolObject.NOTE_CIRCLE);
    go.LocalScale = Vector3.one * 1.831721f;
    go.LocalPosition = Vector3.zero;

    // At least one beat is required, because an empty list throws here.
    float previousBeat = _listBeat[0];
    float currentXPosition = 0;
    float currentYPosition = 0;
    bool horizontal = true;
    bool flipObject = false;
    bool diagonalWay = UnityEngine.Random.Range(0, 2) == 0;
    float angle = 0f;
    int nodeId = 0;

    float remainYDistance = 0f;

    int listBeatCount = _listBeat.Count;

    bool hasFlip = false;

    // Only maps 0 and 2 mirror alternate straight segments. The check reads the stored selection,
    // not _mapIndex.
    if (DataBackground.getMapSelected() == 0 || DataBackground.getMapSelected() == 2)
    {
      hasFlip = true;
    }

    for (int i = 0; i < listBeatCount; i++)
    {
      flipObject = false;

      float currentBeat = _listBeat[i];

      // The final interval runs from the previous beat to the end of the song, not to the last
      // beat time.
      if (i == listBeatCount - 1)
      {
        currentBeat = _songDuration;
      }

      if (i > 0)
      {
        currentBeat = currentBeat - previousBeat;
      }

      previousBeat = _listBeat[i];
      // One full segment length, 392.5937, corresponds to 0.65 s. A 1.3 s gap gives 785.19, which
      // is two full segments. A 1.0 s gap gives 603.99, which is one full segment plus a partial
      // one of 211.4.
      float yDistance = currentBeat * 392.5937f / 0.65f;

      if (remainYDistance > 0)
      {
        yDistance -= remainYDistance;
        remainYDistance = 0;
      }

      while (yDistance > 0f)
      {
        // Full segments are laid first, and any remainder becomes one masked partial segment.
        if (yDistance >= 392.5937f)
        {
          PoolElement trail = CreateTransformPool(TypePoolObject.LINE_STRAIGHT);

          if (!horizontal)
          {
            trail.LocalScale = Vector3.one;
          }
          else
          {
            // A mirrored straight segment has its Y scale flipped and is shifted up by one segment
            // length, so it still covers the same span.
            trail.LocalScale = new Vector3(1, (!flipObject ? 1 : -1), 1);
          }

          if (horizontal)
          {
            trail.LocalPosition = new Vector3(currentXPosition, (!flipObject ? currentYPosition : currentYPosition + 392.5937f), 0f);
          }
          else
          {
            trail.LocalEulerAngles = new Vector3(0, 0, diagonalWay ? 45 : -45);
            trail.LocalPosition = new Vector3(currentXPosition, currentYPosition, 0f);
          }

          if (hasFlip)
            flipObject = !flipObject;

          // A diagonal segment at 45° advances 277.60568 on each axis, which is 392.5937 divided
          // by √2. A straight segment advances only y.
          currentXPosition += (horizontal ? 0 : 277.60568f) * (diagonalWay ? -1 : 1);
          currentYPosition += horizontal ? 392.5937f : 277.60568f;

          yDistance -= 392.5937f;
        }
        else
        {
          PoolElement trail = CreateTransformPool(TypePoolObject.LINE_STRAIGHT_MASK);
          trail.LocalScale = Vector3.one;
          trail.LocalPosition = new Vector3(currentXPosition, currentYPosition, 0f);

          // TotalY records how much of the segment the mask should show.
          trail.TotalY = yDistance;

          if (!horizontal)
          {
            trail.LocalEulerAngles = new Vector3(0, 0, diagonalWay ? 45 : -45);
          }

          if (horizontal)
          {
            currentYPosition = trail.LocalPosition.y + yDistance;
          }
          else
          {
            // A partial diagonal advances in proportion. For example, 196.3 of 392.59 is half,
            // which gives about 138.8 on each axis.
            float percentOfLine = yDistance / 392.5937f;
            currentXPosition = trail.LocalPosition.x + (277.60568f * percentOfLine) * (diagonalWay ? -1 : 1);
            currentYPosition = trail.LocalPosition.y + (277.60568f * percentOfLine);
          }

          yDistance = 0f;

          break;
        }
      }

      // The character's rotation at a node follows the run that leads into it: 0 for straight, ±45
      // for diagonal.
      if (horizontal)
      {
        angle = 0;
      }
      else
      {
        angle = diagonalWay ? 45 : -45;
      }
      PoolElement circleObject = CreateTransformPool(TypePoolObject.NOTE_CIRCLE);
      // Only the last circle is large. ChangeSprite treats any scale above 1 as an end point and
      // gives it the start sprite.
      circleObject.LocalScale = Vector3.one * (i == listBeatCount - 1 ? 1.831721f : 0.9f);
      circleObject.LocalPosition = new Vector3(currentXPosition, currentYPosition);

      if (!horizontal)
      {
        circleObject.LocalEulerAngles = new Vector3(0, 0, diagonalWay ? 45 : -45f);
      }

      NodeData tempNodeData = new NodeData();
      tempNodeData.GO = circleObject;
      tempNodeData.Position = circleObject.LocalPosition;
      tempNodeData.CharacterRotation = angle;
      tempNodeData.NodeType = NodeType.TAP;
      tempNodeData.ID = nodeId;
      _listNodes.Add(tempNodeData);

      // Runs alternate between straight and diagonal, and each new diagonal leans the opposite way
      // to the previous one.
      horizontal = !horizontal;
      if (!horizontal)
      {
        diagonalWay = !diagonalWay;
      }

      ++nodeId;
    }
  }

  public void PlaySong(int id, string name, System.Action callbackSuccess = null)
  {
    SingletonMono<SongManager>.Instance.Stop();
    SingletonMono<SongManager>.Instance.DestroyAllListeners();

    // The previous clip is destroyed before loading, so GameValue.CurrentClip is null until the
    // load succeeds.
    if (GameValue.CurrentClip != null)
    {
      DestroyImmediate(GameValue.CurrentClip, true);
      GameValue.CurrentClip = null;
    }

    string fileName = AssetsDownload.GetMusicShortFileName(id, name);

    LoadClip(fileName, (clip) =>
    {

      // The track id, the clip and the callback change only when a clip actually loaded.
      if (clip != null)
      {
        GameValue.CurrentMusicID = id;
        GameValue.CurrentClip = clip;
        if (callbackSuccess != null)
        {
          callbackSuccess();
        }
      }
    });
  }

  public void LoadClip(string fileName, Action<AudioClip> onLoadingCompleted)
  {
    // A null or empty name starts nothing, so the callback is never called.
    if (!string.IsNullOrEmpty(fileName))
    {
      StartCoroutine(Supports.LoadClipCoroutine(fileName, onLoadingCompleted));
    }
  }

  void ReadMapData(int id, string name)
  {
    string filename = AssetsDownload.getBeatFilename(id, name);

    // Reads the beat file synchronously and appends to _listBeat without clearing it. A line that
    // is not a float makes float.Parse throw.
    string beatFileText = File.ReadAllText(filename);

    string[] strArray = beatFileText.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

    for (int i = 0; i < strArray.Length; i++)
    {

      _listBeat.Add(float.Parse(strArray[i]));
    }
    GenerateMap();

    // The UI and the animation start only after the path exists, because Move reads _listNodes.
    bgIconImg.sprite = sprBgIcon[_mapIndex];
    UpdateButton();
    Move();
  }

  private bool LoadTextFile(string fileName, Action<string> callbackEachString)
  {
    try
    {
      // Hands each line to the callback in order. Any exception is logged and reported as false.
      using (StreamReader streamReader = new StreamReader(fileName, System.Text.Encoding.Default))
      {
        string text;
        do
        {
          text = streamReader.ReadLine();
          if (text != null)
          {
            callbackEachString(text);
          }
        }
        while (text != null);

        streamReader.Close();
        return true;
      }
    }
    catch (Exception ex)
    {
      Debug.LogError("PlayScene - LoadTextFile Error: " + ex.Message);
      return false;
    }
  }

  void Move()
  {
    // Starts the chain of tweens at node 0. Each completed tween starts the next one.
    MoveNodeMap(0);

    string itemFileName = string.Empty;

    if (MusicModel.List.Count == 0)
    {
      itemFileName = "Dance Night Away";
    }
    else
    {
      itemFileName = MusicModel.List[GameValue.CurrentMusicID].Name;
    }

    Character characterComp = _character.GetComponent<Character>();
    characterComp.ID = 12;
    characterComp.enabled = true;
  }

  private void MoveNodeMap(int count)
  {
    // The tween time is the gap before node count. Node 0 uses its own beat time, and the last
    // node uses the song end minus its beat.
    float songPositionInBeatPrev = _listBeat[count];

    if (count > 0)
    {
      if (count != _listBeat.Count - 1)
      {
        songPositionInBeatPrev -= _listBeat[count - 1];
      }
      else
      {
        songPositionInBeatPrev = _songDuration - _listBeat[count];
      }
    }

    _character.transform.localEulerAngles = new Vector3(0, 0, _listNodes[count].CharacterRotation);
    // Moving the container to the negative of the node's position brings that node to the
    // container's origin. Each frame of the tween also checks whether a pool pass is due.
    LeanTween.moveLocal(ndMoveObject, _listNodes[count].Position * -1, songPositionInBeatPrev).setOnUpdate(delegate (float percent)
    {
      CheckUpdatePoolOncharacterMove();
    }).setOnComplete(delegate
    {
      if (count != _listBeat.Count - 1)
      {
        count++;
        MoveNodeMap(count);
      }
      else
      {
        // After the final node the map resets and Move starts again, so the preview loops for as
        // long as the scene is open.
        Character characterComp = _character.GetComponent<Character>();
        characterComp.ID = 12;
        characterComp.EnableAnimator();
        ResetMapAndCharacter();
      }
    });
  }

  private void ResetMapAndCharacter()
  {
    // The container returns to the origin before the pool restarts, because visibility is measured
    // from its position.
    ndMoveObject.transform.localPosition = Vector3.zero;
    _character.transform.localEulerAngles = Vector3.zero;

    ResetAndStartPool();
    Move();
  }

  public void OnHome()
  {
    EazyTools.SoundManager.SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
    SceneManager.LoadScene("Home");
  }

  private void UpdateButton()
  {
    // Maps run from 0 to 3, so the previous and next buttons are hidden at the two ends.
    if (_mapIndex == 0)
    {
      previousBtn.gameObject.SetActive(false);
      nextBtn.gameObject.SetActive(true);
    }
    else if (_mapIndex == 3)
    {
      previousBtn.gameObject.SetActive(true);
      nextBtn.gameObject.SetActive(false);
    }
    else
    {
      previousBtn.gameObject.SetActive(true);
      nextBtn.gameObject.SetActive(true);
    }

    // There are three button states: selected (gray, no coin), unlocked (blue "Select"), and
    // locked (coin price shown, with the button moved down to make room).
    if (DataBackground.isMapUnlock(_mapIndex))
    {
      if (DataBackground.getMapSelected() == _mapIndex)
      {
        ndCoin.SetActive(false);
        unlockBtn.transform.localPosition = Vector3.zero;
        unlockBtn.GetComponent<Image>().sprite = sprGrayButton;
        unlockBtn.GetComponentInChildren<Text>().text = "Selected";
      }
      else
      {
        ndCoin.SetActive(false);
        unlockBtn.transform.localPosition = Vector3.zero;
        unlockBtn.GetComponent<Image>().sprite = sprBlueButton;
        unlockBtn.GetComponentInChildren<Text>().text = "Select";
      }
    }
    else
    {
      ndCoin.SetActive(true);
      unlockBtn.transform.localPosition = new Vector3(0f, -57.4f, 0f);
      unlockBtn.GetComponent<Image>().sprite = sprBlueButton;
      unlockBtn.GetComponentInChildren<Text>().text = "Unlock This";
    }
  }

  private void ChangeSprite(PoolElement element)
  {
    // Elements without a GameObject are skipped. They get styled when PoolUpdate spawns them.
    if (!element.IsSpawned())
    {
      return;
    }
    Transform go;
    switch (element.Type)
    {
      case TypePoolObject.LINE_STRAIGHT:
        go = element.GetGameGO(true).transform;
        go.GetComponent<Image>().sprite = sprMapLine[_mapIndex];
        go.GetComponent<RectTransform>().sizeDelta = vectLineSize[_mapIndex];
        break;

      case TypePoolObject.LINE_STRAIGHT_MASK:
        go = element.GetGameGO(true).transform;
        go.GetComponent<Image>().sprite = sprMapLine[_mapIndex];
        // The masked line's child takes the full line sprite and size. The root keeps its own
        // height and takes only the width.
        go.GetChild(0).GetComponent<Image>().sprite = sprMapLine[_mapIndex];
        go.GetChild(0).GetComponent<RectTransform>().sizeDelta = vectLineSize[_mapIndex];
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(vectLineSize[_mapIndex].x, rect.sizeDelta.y);
        break;

      case TypePoolObject.NOTE_CIRCLE:
        go = element.GetGameGO(true).transform;
        go.GetComponent<Image>().sprite = sprMapCircle[_mapIndex];
        if (element.LocalScale.x > 1)
        {
          go.GetComponent<Image>().sprite = sprMapStart[_mapIndex];
        }
        break;

      default:
        break;
    }
  }

  public void Resetting()
  {
    UpdateButton();
  }

  public void OnNextMap()
  {
    EazyTools.SoundManager.SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
    // Only spawned elements are restyled here. Elements off-screen are styled by PoolUpdate when
    // they appear.
    if (_mapIndex < 3)
    {
      _mapIndex++;

      SingletonMono<BackgroundShopMap>.Instance.ChangeColor();
      UpdateButton();
      priceTxt.text = Constants.GetMapCost(_mapIndex).ToString();

      bgIconImg.sprite = sprBgIcon[_mapIndex];

      foreach (PoolElement element in _spawnedList)
      {
        ChangeSprite(element);
      }
    }
  }

  public void OnPreviousMap()
  {
    EazyTools.SoundManager.SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
    if (_mapIndex > 0)
    {
      _mapIndex--;

      SingletonMono<BackgroundShopMap>.Instance.ChangeColor();
      UpdateButton();
      priceTxt.text = Constants.GetMapCost(_mapIndex).ToString();

      bgIconImg.sprite = sprBgIcon[_mapIndex];

      foreach (PoolElement element in _spawnedList)
      {
        ChangeSprite(element);
      }
    }
  }

  public void OnUnlock()
  {

    if (!DataBackground.isMapUnlock(_mapIndex))
    {
      // Coins are deducted only when the balance covers the cost of the map at _mapIndex.
      if (GameValue.Coin >= Constants.GetMapCost(_mapIndex))
      {
        GameValue.Coin -= Constants.GetMapCost(_mapIndex);
        ndCoin.SetActive(false);
        unlockBtn.transform.localPosition = Vector3.zero;
        unlockBtn.GetComponent<Image>().sprite = sprBlueButton;
        unlockBtn.GetComponentInChildren<Text>().text = "Select";

        var flash = Instantiate(Resources.Load<GameObject>("Prefabs/Common Objects/Flash Reward"));
        flash.transform.SetParent(ndCoin.transform.parent);
        flash.transform.localPosition = Vector3.zero;
        flash.transform.localScale = Vector3.one;
        flash.transform.SetAsFirstSibling();

        // Gestures stay disabled for the 1-second flash, then the flash is destroyed and gestures
        // are enabled again.
        Gestures.Disable();
        StartCoroutine(MonoHelper.DoSomething(1, () =>
        {
          Destroy(flash);
          Gestures.Enable();
        }));

        // Buying a map also selects it, so the button ends up as gray "Selected". The state is
        // then stored and synced.
        DataBackground.setMapUnlock(_mapIndex, true);
        DataBackground.setMapSelected(_mapIndex);
        unlockBtn.GetComponent<Image>().sprite = sprGrayButton;
        unlockBtn.GetComponentInChildren<Text>().text = "Selected";
        SyncManager.Set();
      }
      else
      {
        PopupConfirm.ActiveOK("OUT OF COIN", "<size=65>You don't have enough\n<color=#FFFC64>" + Constants.GetMapCost(_mapIndex) + "</color> <sprite=\"coin\" index=0> to unlock this</color>", null);
      }
    }
    else
    {
      // Tapping an unlocked map selects it. Tapping the map that is already selected only plays
      // the locked sound.
      if (DataBackground.getMapSelected() != _mapIndex)
      {
        DataBackground.setMapSelected(_mapIndex);
        unlockBtn.GetComponent<Image>().sprite = sprGrayButton;
        unlockBtn.GetComponentInChildren<Text>().text = "Selected";
        EazyTools.SoundManager.SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
      }
      else
      {
        EazyTools.SoundManager.SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Locked_Clicked);
      }
    }
  }
}
