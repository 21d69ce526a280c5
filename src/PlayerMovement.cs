/*
 * Drives one player character, local or remote, in a networked round. For the local player it
 * turns joystick input into velocity and sends its position through SocketIOComponent. For remote
 * players it slides the character toward the coordinates held in myData. Update first attaches
 * each worn skin once, then handles movement, imposter controls and a one-time switch to the dead
 * ghost state. A CheckMove coroutine, started in Start and again every frame, compares positions
 * 0.03 s apart to drive walk animations, facing and footsteps. The vent methods step the character
 * into and out of a vent through animator flags, sorting orders and UI panels, and KillingBlow
 * marks the target so that the target's own Update carries out the death.
 */
#region

using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// Every instance shares the Manager.Instance and SocketIOComponent.instance singletons. The state
/// of one player is read from and written back into myData, and that state is serialized whole with
/// JsonUtility whenever a "ping" is emitted.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    #region Data
    [HideInInspector] public Joystick joystick;
    [HideInInspector] public AudioSource soundSource;
    [HideInInspector] public Rigidbody2D body;
    public Animator animator;
    /// <summary>
    /// Set again in Awake from this object's own SpriteRenderer, so any value assigned in the
    /// Inspector is replaced.
    /// </summary>
    public SpriteRenderer mainSprite;
    public bool isMoving;
    public float movementSpeed;
    /// <summary>
    /// The other player involved in a kill. KillingBlow marks this object as dead, and the death
    /// branch of Update reads its name and colour to show who made the kill.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Starts as the placeholder glasses object. Once a glasses skin is found, Update parents the
    /// new instance under it and points this field at the instance instead.
    /// </summary>
    public GameObject glasses;
    public SpriteRenderer glassesSprite;
    public bool inTask;
    bool nearPaint;
    public GameObject ghost;
    public GameObject TaskTarget;
    public GameObject killRange;
    public GameObject wallPhysic;
    public AudioClip killing;
    public AudioSource killingsource;
    public GameObject interactObject;
    [HideInInspector] public GameObject taskPlace;
    /// <summary>
    /// Set once the death handling in Update has run, so that block runs a single time per
    /// character.
    /// </summary>
    private bool firstTime;
    public GameObject canvas;
    /// <summary>
    /// The last position sent to the server. Movement is measured from here to decide when to send
    /// the next update.
    /// </summary>
    Vector2 lastPosition;
    public bool introOver;
    [SerializeField] private GameObject introLaser;
    public Vent vent;
    float timer;
    public PlayerData myData;
    /// <summary>
    /// Time since the last movement-driven position send, compared against 1/15 s.
    /// </summary>
    float positionTimer;
    /// <summary>
    /// Time since the last ping of any kind. Every send resets it, so the 5 s keep-alive only fires
    /// while the player stands still.
    /// </summary>
    float pingTimer;
    public GameObject namePlate;
    public List<TaskManager.Task> playerTasks;
    public GameObject activeTask;
    public SpriteRenderer myIcon;
    public GameObject minimapIcon;
    public GameObject shadow;
    public GameObject maskLight;
    /// <summary>
    /// Stays false for the first Update of a remote player. That frame only sets it, and
    /// interpolation toward myData starts on the next frame.
    /// </summary>
    private bool firstTransform;
    public GameObject playerVision;
    public GameObject ventGuyAnim;
    [SerializeField] private SpriteRenderer ventGuyGlass;
    public bool nameIsfarsi;
    public GameObject arrowTotask;
    public AudioClip ventAudio;
    public GameObject checkSorting;
    /// <summary>
    /// Like glasses, hats, pants and bodyWear begin as placeholder slots and are replaced by the
    /// instantiated skin objects once Update resolves them.
    /// </summary>
    public GameObject hats;
    public SpriteRenderer hatsSprite;
    public SpriteRenderer pantSprite;
    public SpriteRenderer bodySprite;
    public SpriteRenderer glassSprite;
    public GameObject pants;
    public GameObject bodyWear;

    public SpriteRenderer deadCharacter, glassesDeadCharacter;
    /// <summary>
    /// hasHat, hasPant, hasBody and hasGlass mean the slot has been resolved, either filled or
    /// given up because no skin matched. diedByVote stops the ghost body from being spawned, and
    /// inVent stops walk animation and sprite flipping.
    /// </summary>
    public bool hasHat, hasPant, hasBody, hasGlass, diedByVote, inVent;
    public GameObject defaultGlass;

    /// <summary>
    /// Cached in Awake. Only the death branch uses it, to widen the culling mask for the local
    /// player.
    /// </summary>
    private Camera camera;

    /// <summary>
    /// The instantiated skin objects. Each is created at most once, because its has flag is set
    /// after the attempt.
    /// </summary>
    GameObject myHat, myPant, myBody, myGlass;

    /// <summary>
    /// Set only when the matching skin reports hasAnim. Every use is guarded by a hasAnim check on
    /// the slot object, so these stay unassigned for skins that have no animation.
    /// </summary>
    public Animator pantsAnim, bodyAnim, glassAnim, hatsAnim;
    #endregion

    /// <summary>
    /// Runs before Start and before any Update, so glassesSprite and mainSprite are ready when the
    /// skin code and the CheckMove coroutine read them.
    /// </summary>
    private void Awake()
    {
        glassesSprite = glasses.GetComponent<SpriteRenderer>();
        mainSprite = GetComponent<SpriteRenderer>();
        camera = Camera.main;
    }

    private void Start()
    {
        // Starts the first movement check. Update starts another one on every frame after this.
        StartCoroutine(CheckMove());
        if (myData.isPlayer)
        {
            playerVision.SetActive(true);
            Manager.Instance.uiInstance.loadingScreen.SetActive(false);
        }

        // Remote players have their minimap icon hidden. When Manager.Instance.introAnimation is
        // still false they also skip straight past the intro: the mask interaction is cleared and
        // IntroFun.IntroFunction runs at once.
        if (!myData.isPlayer)
        {
            minimapIcon.SetActive(false);
            if (!Manager.Instance.introAnimation)
            {
                introOver = true;
                introLaser.SetActive(false);
                GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                glasses.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                introLaser.SetActive(false);
                minimapIcon.SetActive(false);
                introLaser.GetComponent<IntroFun>().IntroFunction();
            }
        }


        // introOver may have been set just above or beforehand. Either way the character's sprites
        // stop being masked and the intro laser is hidden.
        if (introOver)
        {
            GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
            glasses.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
            introLaser.SetActive(false);
        }


        soundSource = GetComponent<AudioSource>();
        TextMeshPro name = namePlate.GetComponent<TextMeshPro>();
        // Gives the ghost template this character's sprite colour. The death branch copies it
        // again later, and also colours the spawned ghost from myData.color.
        ghost.GetComponent<Body>().body.color = gameObject.GetComponent<SpriteRenderer>().color;
        canvas = GameObject.FindWithTag("Canvas");
        // Seeds lastPosition from the server coordinates, so the first movement send is measured
        // from where the server placed the player.
        lastPosition = new Vector2(myData.x, myData.y);
        animator = GetComponent<Animator>();
        joystick = FindObjectOfType<Joystick>();
        body = GetComponent<Rigidbody2D>();


        // If Fa.isFarsi accepts the first character of the name, nameIsfarsi is set and the shown
        // text is the result of Fa.faConvert. Before conversion, one two-character sequence is
        // swapped into the reverse order. Any other name is shown unchanged.
        if (Fa.isFarsi(myData.playerName[0]))
        {
            nameIsfarsi = true;
            if (myData.playerName.Contains("ﯿﮑ"))
            {
                string fixString = myData.playerName.Replace("ﯿﮑ", "ﮑﯿ");
                name.GetComponent<TextMeshPro>().text = Fa.faConvert(fixString);
            }
            else
            {
                name.GetComponent<TextMeshPro>().text = Fa.faConvert(myData.playerName);
            }
        }
        else
        {
            nameIsfarsi = false;
            name.GetComponent<TextMeshPro>().text = myData.playerName;
        }

        ventGuyAnim.GetComponent<SpriteRenderer>().color = myData.color;
        // Everything below applies only to the local player: a green name, camera follow, the
        // minimap icon colour and the saved audio setting.
        if (!myData.isPlayer) return;

        name.color = UnityEngine.Color.green;
        GameObject cam = GameObject.FindWithTag("MainCam");

        // The Cinemachine virtual camera is found by the "MainCam" tag and made to both follow and
        // look at this character.
        cam.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = gameObject.transform;
        cam.GetComponent<Cinemachine.CinemachineVirtualCamera>().LookAt = gameObject.transform;

        myIcon.color = GetComponent<SpriteRenderer>().color;

        // The saved "audio" value 0 turns every listed audio source on and shows a white icon. The
        // value 1 turns them off and shows a grey icon. Any other value leaves the sources as they
        // are.
        if (PlayerPrefs.GetInt("audio") == 0)
        {
            Manager.Instance.uiInstance.audioIcon.GetComponent<Image>().color = UnityEngine.Color.white;
            GetComponent<AudioSource>().enabled = true;
            Manager.Instance.GetComponent<AudioSource>().enabled = true;
            killingsource.enabled = true;
            soundSource.enabled = true;
            Manager.Instance.uiInstance.uiSound.enabled = true;
        }
        else if (PlayerPrefs.GetInt("audio") == 1)
        {
            Manager.Instance.uiInstance.audioIcon.GetComponent<Image>().color = UnityEngine.Color.gray;
            GetComponent<AudioSource>().enabled = false;
            Manager.Instance.GetComponent<AudioSource>().enabled = false;
            killingsource.enabled = false;
            soundSource.enabled = false;
            Manager.Instance.uiInstance.uiSound.enabled = false;
        }
    }

    /// <summary>
    /// Order matters within each frame. Skins are resolved first, then remote interpolation or
    /// local input and network sends, then imposter objects, then the one-time death handling.
    /// Several early returns cut the frame short.
    /// </summary>
    private void Update()
    {
        #region Skin test

        // Each slot works the same way. The value "0" means nothing is worn. Otherwise the list in
        // SocketIOComponent's skinsManager is searched for a prefab whose Skin.skin.tag equals the
        // stored value, and the prefab at the same index in Manager.Instance's SkinsManager is
        // instantiated.
        if (!hasHat)
        {
            if (myData.hat != "0")
            {
                bool found = false;
                for (int i = 0; i < SocketIOComponent.instance.skinsManager.hatSkins.Count; i++)
                {
                    if (myData.hat == SocketIOComponent.instance.skinsManager.hatSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        myHat = Instantiate(Manager.Instance.skinManager.GetComponent<SkinsManager>().hatSkins[i]);
                        found = true;
                        break;
                    }
                }

                // When no tag matches, the slot is marked resolved so the search is not repeated.
                // The return then skips everything else in Update for this one frame.
                if (!found)
                {
                    hasHat = true;
                    return;
                }

                if (myHat.GetComponent<Skin>().hasAnim)
                {
                    hatsAnim = myHat.GetComponent<Skin>().animator;
                }

                // The new skin object is parented under the placeholder, and the field is then
                // moved to it. Later code, including CheckMove and the vent methods, reads Skin
                // and SpriteRenderer from the skin object rather than from the placeholder.
                myHat.transform.parent = hats.transform;
                hats = myHat;
                hatsSprite = hats.GetComponent<SpriteRenderer>();
                hatsSprite.maskInteraction = SpriteMaskInteraction.None;
                // Puts the skin on layer 8 and clears its mask interaction, so it draws like the
                // rest of the character.
                hats.layer = 8;
                hasHat = true;
            }
        }

        if (!hasPant)
        {
            if (myData.pants != "0")
            {
                bool found = false;
                for (int i = 0; i < SocketIOComponent.instance.skinsManager.pantSkins.Count; i++)
                {
                    if (myData.pants == SocketIOComponent.instance.skinsManager.pantSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        myPant = Instantiate(Manager.Instance.skinManager.GetComponent<SkinsManager>().pantSkins[i]);
                        if (myPant.GetComponent<Skin>().hasAnim)
                        {
                            pantsAnim = myPant.GetComponent<Skin>().animator;
                        }

                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    hasPant = true;
                    return;
                }

                // Same attach steps as the hat. Here the animator is picked up inside the search
                // loop rather than after it.
                myPant.transform.parent = pants.transform;
                pants = myPant;
                pantSprite = pants.GetComponent<SpriteRenderer>();
                pantSprite.maskInteraction = SpriteMaskInteraction.None;
                pants.layer = 8;
                hasPant = true;
            }
        }

        if (!hasBody)
        {
            if (myData.shirt != "0")
            {
                bool found = false;
                for (int i = 0; i < SocketIOComponent.instance.skinsManager.bodySkins.Count; i++)
                {
                    if (myData.shirt == SocketIOComponent.instance.skinsManager.bodySkins[i].GetComponent<Skin>().skin.tag)
                    {
                        myBody = Instantiate(Manager.Instance.skinManager.GetComponent<SkinsManager>().bodySkins[i]);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    hasBody = true;
                    return;
                }


                myBody.transform.parent = bodyWear.transform;
                bodyWear = myBody;
                if (myBody.GetComponent<Skin>().hasAnim)
                {
                    bodyAnim = bodyWear.GetComponent<Skin>().animator;
                }

                bodySprite = bodyWear.GetComponent<SpriteRenderer>();
                bodySprite.maskInteraction = SpriteMaskInteraction.None;
                bodyWear.layer = 8;


                hasBody = true;
            }
        }

        if (!hasGlass)
        {
            if (myData.glasses != "0")
            {
                bool found = false;
                for (int i = 0; i < SocketIOComponent.instance.skinsManager.glassSkins.Count; i++)
                {
                    if (myData.glasses == SocketIOComponent.instance.skinsManager.glassSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        myGlass = Instantiate(Manager.Instance.skinManager.GetComponent<SkinsManager>().glassSkins[i]);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    hasGlass = true;
                    return;
                }


                myGlass.transform.parent = glasses.transform;
                glasses = myGlass;
                if (glasses.GetComponent<Skin>().hasAnim)
                {
                    glassAnim = glasses.GetComponent<Skin>().animator;
                }

                // A skin that reports isGlass hides the default glasses by making their colour
                // fully transparent. ExitVault uses the same check to re-enable that renderer.
                if (glasses.GetComponent<Skin>().isGlass)
                {
                    defaultGlass.GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0, 0, 0, 0);
                }

                glassesSprite = glasses.GetComponent<SpriteRenderer>();
                glassesSprite.maskInteraction = SpriteMaskInteraction.None;
                glasses.layer = 8;

                hasGlass = true;
            }
        }

        #endregion

        // A living character is recoloured from myData every frame, so colour changes in the data
        // show up at once. Dead characters keep the colour they had.
        if (!myData.isDead)
        {
            mainSprite.color = myData.color;
            myIcon.color = myData.color;
        }

        if (!myData.isPlayer)
        {
            // Remote characters move toward the last coordinates received at 5 units per second.
            // At 60 fps that is about 0.083 units a frame, so a gap of 1 unit closes in about 12
            // frames.
            if (firstTransform)
            {
                if (Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(myData.x, myData.y)) > 0)
                {
                    // During a meeting the character does not move. Instead the data is
                    // overwritten with the current position, so the character stays where it is
                    // rather than jumping to the received coordinates.
                    if (!Manager.Instance.Inmeeting)
                    {
                        transform.position = Vector2.MoveTowards(transform.position,
                            new Vector3(myData.x, myData.y, 0), Time.deltaTime * 5);
                    }
                    else
                    {
                        myData.x = transform.position.x;
                        myData.y = transform.position.y;
                    }
                }
                else
                {
                    myData.x = transform.position.x;
                    myData.y = transform.position.y;
                }
            }
            else
            {
                firstTransform = true;
            }
        }
        

        // A new CheckMove starts on every frame, so several run at once. Each one samples its own
        // 0.03 s window and sets the animation state when it ends.
        StartCoroutine(CheckMove());
        if (myData.isPlayer)
        {
            // The local player sets this flag on every frame. Remote players whose Start runs
            // later find it true and keep their intro state.
            Manager.Instance.introAnimation = true;
            if (myData.isImposter)
            {
                Manager.Instance.uiInstance.minimapBtn.SetActive(false);
            }

            // Keep-alive: the full player data is sent every 5 s. Because movement sends reset
            // pingTimer, this only fires while the player is idle.
            pingTimer += Time.deltaTime;
            if (pingTimer >= 5f)
            {
                pingTimer = 0;
                SocketIOComponent.instance.socket.Emit("ping", JsonUtility.ToJson(myData));
            }

            if (!Manager.Instance.gameStarted)
            {
                Manager.Instance.uiInstance.adminPanel.SetActive(myData.admin);
            }

            // By operator precedence, the player is stopped and the rest of the frame skipped when
            // the vent section and the gameplay panel are both inactive, or when the joystick
            // object is inactive.
            if (!Manager.Instance.uiInstance.ventSection.activeSelf && !Manager.Instance.uiInstance.gameplayPanel.activeSelf || !Manager.Instance.uiInstance.joystick.activeSelf)
            {
                body.velocity = Vector2.zero;
                return;
            }

            positionTimer += Time.deltaTime;

            // Movement is measured as the sum of the x and y differences. For example, moving 0.03
            // on x and 0.03 on y gives 0.06, which passes the 0.05 threshold.
            float distanceX = Mathf.Abs(lastPosition.x - transform.position.x);
            float distanceY = Mathf.Abs(lastPosition.y - transform.position.y);

            if (distanceX + distanceY >= 0.05f)
            {
                // Sends are limited to one per 1/15 s, about 0.067 s, so at most about 15 position
                // updates a second. The position that was sent becomes the new reference point.
                if (positionTimer >= 1f / 15)
                {
                    myData.x = transform.position.x;
                    myData.y = transform.position.y;
                    pingTimer = 0;
                    SocketIOComponent.instance.socket.Emit("ping", JsonUtility.ToJson(myData));
                    lastPosition = new Vector2(transform.position.x, transform.position.y);
                    positionTimer = 0;
                }
            }
            else
            {
                isMoving = false;
            }


            if (introOver)
            {
                // When keyboard axes and the joystick are both nonzero, the player is stopped for
                // this frame.
                if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                {
                    if (joystick.Horizontal != 0 || joystick.Vertical != 0)
                    {
                        body.velocity = Vector2.zero;
                        return;
                    }
                }

                float horixoffset, verticaloffset;
                // The stronger joystick axis is snapped to ±1 by dividing its absolute value by
                // itself, and the other axis keeps its analog value. For example, (0.6, -0.3)
                // becomes (1, -0.3), giving a velocity of (movementSpeed, -0.3 × movementSpeed)
                // plus the keyboard axes scaled by movementSpeed. The division only happens on a
                // nonzero axis, because the dominant axis is at least as large as the other and
                // one of them is above 0.
                if (Mathf.Abs(joystick.Vertical) > 0 || Mathf.Abs(joystick.Horizontal) > 0)
                {
                    if (Mathf.Abs(joystick.Horizontal) >= Mathf.Abs(joystick.Vertical))
                    {
                        horixoffset = Mathf.Abs(joystick.Horizontal) / joystick.Horizontal;
                        verticaloffset = joystick.Vertical;
                    }
                    else
                    {
                        horixoffset = joystick.Horizontal;
                        verticaloffset = Mathf.Abs(joystick.Vertical) / joystick.Vertical;
                    }

                    body.velocity = new Vector2(
                        horixoffset * movementSpeed + Input.GetAxis("Horizontal") * movementSpeed,
                        verticaloffset * movementSpeed + Input.GetAxis("Vertical") * movementSpeed);
                }
                else
                {
                    body.velocity = Vector2.zero;
                }
            }

            // For the local player, imposter objects and death handling only run while
            // Manager.Instance.inAction is true. Remote players always reach them.
            if (!Manager.Instance.inAction) return;
        }


        #region Imposter

        // Turns on the kill range and interact objects for imposters on every frame they reach
        // this point.
        if (myData.isImposter)
        {
            killRange.SetActive(true);
            interactObject.SetActive(true);
        }

        #endregion

        if (!firstTime)
        {
            // Runs once after myData.isDead becomes true. This happens either from data received
            // for the character or from KillingBlow on the killer. It stops at once if the game
            // has ended.
            if (myData.isDead)
            {
                if (Manager.Instance.gameEnded) return;
                // Only the SpriteRenderer component is destroyed, not the GameObject. Unity
                // carries out the destruction after the current Update, so
                // GetComponent<SpriteRenderer> further down in this block still finds it.
                Destroy(mainSprite);
                defaultGlass.SetActive(false);
                glassesSprite.enabled = false;
                hatsSprite.enabled = false;
                pantSprite.enabled = false;
                bodySprite.enabled = false;
                glassesSprite.enabled = false;

                // The hat moves onto the dead character sprite, and both are shown at 0.4 alpha.
                // The other wearables stay hidden.
                hats.transform.parent = deadCharacter.transform;
                hatsSprite.color = new UnityEngine.Color(hatsSprite.color.r, hatsSprite.color.g, hatsSprite.color.b, 0.4f);
                deadCharacter.transform.gameObject.SetActive(true);
                deadCharacter.color = new UnityEngine.Color(myData.color.r, myData.color.g, myData.color.b, 0.4f);
                shadow.SetActive(false);
                checkSorting.SetActive(false);
                killingsource.PlayOneShot(killing);

                if (myData.isPlayer)
                {
                    if (!myData.isImposter)
                    {
                        Manager.Instance.uiInstance.researcherIsDeadBaner.SetActive(true);
                    }

                    Manager.Instance.visionAll.SetActive(true);
                    Manager.Instance.shadowMap.SetActive(false);

                    // Any open mini-game is closed through CheckMiniGame.ExitMiniGame before the
                    // death banners are shown.
                    if (activeTask != null)
                    {
                        activeTask.GetComponent<CheckMiniGame>().ExitMiniGame();
                    }
                    
                    if (Manager.Instance.gameEnded) return;

                    // The killer's name and colour are shown only outside a meeting and only when
                    // target is set. The name goes through the same Fa conversion used for name
                    // plates.
                    if (!Manager.Instance.Inmeeting && target != null)
                    {
                        Manager.Instance.uiInstance.killedBy.SetActive(true);
                        if (Fa.isFarsi(target.GetComponent<PlayerMovement>().myData.playerName[0]))
                        {
                            Manager.Instance.uiInstance.killedByName.GetComponent<TextMeshProUGUI>().text =
                                Fa.faConvert(target.GetComponent<PlayerMovement>().myData.playerName);
                        }
                        else
                        {
                            Manager.Instance.uiInstance.killedByName.GetComponent<TextMeshProUGUI>().text =
                                target.GetComponent<PlayerMovement>().myData.playerName;
                        }

                        Manager.Instance.uiInstance.killedByName.GetComponent<TextMeshProUGUI>().color =
                            target.GetComponent<SpriteRenderer>().color;
                    }

                    // When the local player dies during a meeting, every object tagged "Buddy" is
                    // destroyed.
                    if (Manager.Instance.Inmeeting)
                    {
                        GameObject[] spritesToDestroy = GameObject.FindGameObjectsWithTag("Buddy");
                        if (spritesToDestroy != null)
                            foreach (GameObject sp in spritesToDestroy)
                                Destroy(sp);
                    }
                }

                ghost.GetComponent<Body>().body.color = gameObject.GetComponent<SpriteRenderer>().color;
                wallPhysic.SetActive(false);

                // The name plate, its first child, the character, glasses and hat all move to the
                // "Ghost" layer. The culling mask for the local player then adds "Ghost", so a
                // dead local player sees ghosts that living players' cameras may exclude.
                namePlate.layer = LayerMask.NameToLayer("Ghost");
                if (namePlate.transform.childCount > 0)
                {
                    namePlate.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Ghost");
                }

                gameObject.layer = LayerMask.NameToLayer("Ghost");
                glasses.gameObject.layer = LayerMask.NameToLayer("Ghost");
                hats.gameObject.layer = LayerMask.NameToLayer("Ghost");
                shadow.SetActive(false);

                if (myData.isPlayer)
                {
                    camera.cullingMask = LayerMask.GetMask("Default", "UI", "Player", "WallCollider", "Wall", "Task",
                        "Interact", "Ghost", "Mask");
                }

                // A ghost body is spawned where the character died. It is skipped when the death
                // came from a vote.
                if (!diedByVote)
                {
                    Instantiate(ghost, transform.position, ghost.transform.rotation).GetComponent<Body>().body.color = myData.color;
                }

                firstTime = true;
            }
        }
    }


    /// <summary>
    /// Compares positions taken 0.03 s apart. Any change counts as moving and starts the walk
    /// animations, unless the character is in a vent. The sign of the x change sets which way every
    /// sprite faces. A change in y alone animates the character without changing its facing.
    /// </summary>
    IEnumerator CheckMove()
    {
        Vector2 p1 = transform.position;


        yield return new WaitForSeconds(.03f);

        Vector2 p2 = transform.position;

        if (p1 != p2)
        {
            if (!inVent)
            {
                // The pants, body and glasses animators are each driven only when their slot
                // object's Skin reports hasAnim, because the animator fields are unassigned
                // otherwise.
                if (pants.GetComponent<Skin>().hasAnim)
                {
                    pantsAnim.SetBool("isMoving",true);
                }

                if (bodyWear.GetComponent<Skin>().hasAnim)
                {
                    bodyAnim.SetBool("isMoving",true);
                }

                if (glasses.GetComponent<Skin>().hasAnim)
                {
                    glassAnim.SetBool("isMoving",true);
                }
                animator.SetBool("Moving", true);
                animator.Play("Base Layer.Moving");
            }

            if (myData.isPlayer)
            {
                Manager.Instance.uiInstance.minimapImage.SetBool("FadeOut", true);
            }

            isMoving = true;
            // Moving left: all visible sprites are flipped and the minimap icon is mirrored. A
            // dead character flips the dead-character sprites instead of mainSprite, which the
            // death branch destroyed.
            if (p1.x > p2.x)
            {
                // A footstep clip plays for the living local player only when none is already
                // playing. Volume is randomized between 0.8 and 1 and pitch between 0.8 and 1.1,
                // so repeated steps sound different.
                if (myData.isPlayer && !soundSource.isPlaying && !myData.isDead)
                {
                    soundSource.volume = Random.Range(0.8f, 1f);
                    soundSource.pitch = Random.Range(0.8f, 1.1f);
                    soundSource.Play();
                }

                if (myData.isPlayer)
                {
                    // A z scale of 0 is used here as well as in the rightward case.
                    minimapIcon.transform.localScale = new Vector3(-1, 1, 0);
                }

                if (!myData.isDead)
                {
                    if (!inVent)
                    {
                        defaultGlass.GetComponent<SpriteRenderer>().flipX = true;
                        bodySprite.flipX = true;
                        mainSprite.flipX = true;
                        glassesSprite.flipX = true;
                        hatsSprite.flipX = true;
                        pantSprite.flipX = true;
                        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = true;
                        ventGuyGlass.flipX = true;
                    }
                }
                else
                {
                    if (!inVent)
                    {
                        bodySprite.flipX = true;
                        deadCharacter.flipX = true;
                        glassesDeadCharacter.flipX = true;
                        hatsSprite.flipX = true;
                        pantSprite.flipX = true;
                        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = true;
                        ventGuyGlass.flipX = true;
                    }
                }
            }
            else if (p1.x == p2.x)
            {
                yield return null;
            }
            else if (p1.x < p2.x)
            {
                if (myData.isPlayer && !soundSource.isPlaying && !myData.isDead)
                {
                    soundSource.volume = Random.Range(0.8f, 1f);
                    soundSource.pitch = Random.Range(0.8f, 1.1f);
                    soundSource.Play();
                }
                
                isMoving = true;

                if (!inVent)
                {
                    if (bodyWear.GetComponent<Skin>().hasAnim)
                    {
                        bodyAnim.SetBool("isMoving",true);
                    }

                    if (pants.GetComponent<Skin>().hasAnim)
                    {
                        pantsAnim.SetBool("isMoving",true);
                    }

                    if (glasses.GetComponent<Skin>().hasAnim)
                    {
                        glassAnim.SetBool("isMoving",true);
                    }
                    animator.SetBool("Moving", true);
                    animator.Play("Base Layer.Moving");
                }

                if (!myData.isDead)
                {
                    if (!inVent)
                    {
                        defaultGlass.GetComponent<SpriteRenderer>().flipX = false;
                        bodySprite.flipX = false;
                        mainSprite.flipX = false;
                        glassesSprite.flipX = false;
                        hatsSprite.flipX = false;
                        pantSprite.flipX = false;
                        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = false;
                        ventGuyGlass.flipX = false;
                    }
                }
                else
                {
                    if (!inVent)
                    {
                        bodySprite.flipX = false;
                        deadCharacter.flipX = false;
                        glassesDeadCharacter.flipX = false;
                        hatsSprite.flipX = false;
                        pantSprite.flipX = false;
                        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = false;
                        ventGuyGlass.flipX = false;
                    }
                }

                if (myData.isPlayer)
                {
                    minimapIcon.transform.localScale = new Vector3(1, 1, 0);
                }
            }
        }
        else
        {
            // No movement in the window: footsteps are paused, every walk flag is cleared and the
            // minimap image fades back in for the local player.
            if (myData.isPlayer)
            {
                Manager.Instance.uiInstance.minimapImage.SetBool("FadeOut", false);
            }

            soundSource.Pause();

            if (pants.GetComponent<Skin>().hasAnim)
            {
                pantsAnim.SetBool("isMoving",false);
            }

            if (bodyWear.GetComponent<Skin>().hasAnim)
            {
                bodyAnim.SetBool("isMoving",false);
            }

            if (glasses.GetComponent<Skin>().hasAnim)
            {
                glassAnim.SetBool("isMoving",false);
            }
            animator.SetBool("Moving", false);
            isMoving = false;
        }
    }

    /// <summary>
    /// Begins leaving a vent. It clears inVent, shows the hidden wearables again and sets "VentOut"
    /// on the vent and on every animated part. For the local player, it moves the vent button back
    /// to the gameplay panel at half scale, undoing the doubling in EnterVent. For example, a scale
    /// of 1 goes to 2 on entry and back to 1 here, so each call must pair with one EnterVent or the
    /// button keeps shrinking or growing.
    /// </summary>
    public void startExitVault()
    {
        // Glasses and body sprites are switched off and straight back on, which ends with both
        // enabled.
        glassesSprite.enabled = false;
        bodySprite.enabled = false;
        bodySprite.enabled = true;
        glassesSprite.enabled = true;
        inVent = false;
        vent.GetComponent<Animator>().SetBool("VentOut", true);
        animator.SetBool("VentOut", true);

        pantSprite.enabled = true;

        if (pants.GetComponent<Skin>().hasAnim)
        {
            pantsAnim.SetBool("VentOut", true);
        }
        if (bodyWear.GetComponent<Skin>().hasAnim)
        {
            bodyAnim.SetBool("VentOut", true);
        }
        if (hats.GetComponent<Skin>().hasAnim)
        {
            hatsAnim.SetBool("VentOut", true);
        }
        if (glasses.GetComponent<Skin>().hasAnim)
        {
            glassAnim.SetBool("VentOut", true);
        }


        if (myData.isPlayer)
        {
            vent.GetComponent<Vent>().connectedVents.SetActive(false);
            Manager.Instance.ventPanel.SetActive(false);
            PlayerAction playerAction = GetComponent<PlayerAction>();
            playerAction.ventButton.GetComponent<Image>().sprite = Manager.Instance.uiInstance.venting;
            playerAction.ventButton.activity = Actions.Vent;
            playerAction.ventButton.transform.SetParent(Manager.Instance.gameplayPanel.transform);
            playerAction.ventButton.transform.localScale = new Vector3(playerAction.ventButton.transform.localScale.x / 2,
                playerAction.ventButton.transform.localScale.y / 2, 0);
        }

        // Every worn sprite is made to face the same way as mainSprite, since flipping was skipped
        // while inVent was set.
        defaultGlass.GetComponent<SpriteRenderer>().flipX = mainSprite.flipX;
        bodySprite.flipX = mainSprite.flipX;
        pantSprite.flipX = mainSprite.flipX;
        hatsSprite.flipX = mainSprite.flipX;
        glassesSprite.flipX = mainSprite.flipX;
        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = mainSprite.flipX;
        ventGuyGlass.flipX = mainSprite.flipX;
    }

    /// <summary>
    /// Finishes leaving a vent. It clears the "VentOut" flags that startExitVault set and restores
    /// sorting orders to draw the character at 10, hat and default glasses at 11, and glasses,
    /// pants and body at 12. That replaces the order of 7 set in startVentEnter. The name plate and
    /// gameplay panel come back.
    /// </summary>
    public void ExitVault()
    {
        glassesSprite.enabled = true;
        if (glasses.GetComponent<Skin>().isGlass)
        {
            defaultGlass.GetComponent<SpriteRenderer>().enabled = true;
        }

        mainSprite.sortingOrder = 10;
        glassesSprite.sortingOrder = 12;
        defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 11;
        hatsSprite.sortingOrder = 11;
        pantSprite.sortingOrder = 12;
        bodySprite.sortingOrder = 12;

        vent.GetComponent<Animator>().SetBool("VentOut", false);
        animator.SetBool("VentOut", false);
        
        if (pants.GetComponent<Skin>().hasAnim)
        {
            pantsAnim.SetBool("VentOut", false);
        }
        if (bodyWear.GetComponent<Skin>().hasAnim)
        {
            bodyAnim.SetBool("VentOut", false);
        }
        if (hats.GetComponent<Skin>().hasAnim)
        {
            hatsAnim.SetBool("VentOut", false);
        }
        if (glasses.GetComponent<Skin>().hasAnim)
        {
            glassAnim.SetBool("VentOut", false);
        }

        namePlate.gameObject.SetActive(true);
        if (myData.isPlayer)
        {
            ventGuyAnim.SetActive(false);
            namePlate.SetActive(true);
            vent.GetComponent<Vent>().connectedVents.SetActive(false);
            Manager.Instance.gameplayPanel.SetActive(true);
            Manager.Instance.ventPanel.SetActive(false);
        }

        defaultGlass.GetComponent<SpriteRenderer>().flipX = mainSprite.flipX;
        bodySprite.flipX = mainSprite.flipX;
        pantSprite.flipX = mainSprite.flipX;
        hatsSprite.flipX = mainSprite.flipX;
        glassesSprite.flipX = mainSprite.flipX;
        ventGuyAnim.GetComponent<SpriteRenderer>().flipX = mainSprite.flipX;
        ventGuyGlass.flipX = mainSprite.flipX;
    }

    /// <summary>
    /// Begins entering a vent. It sets inVent, drops the wearables to sorting order 7, snaps the
    /// character onto the vent and sets the "VentOpen", "Venting" and "Vent" flags that EnterVent
    /// later clears.
    /// </summary>
    public void startVentEnter()
    {
        inVent = true;
        hatsSprite.sortingOrder = 7;
        pantSprite.sortingOrder = 7;
        bodySprite.sortingOrder = 7;
        glassesSprite.sortingOrder = 7;
        defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 7;
        // Moves onto the vent position. The later assignment repeats this while keeping the
        // character's own z, and that one is the final position.
        transform.position = vent.transform.position;
        // The vent animation object is placed at the world origin.
        ventGuyAnim.transform.position = new Vector3(0, 0, 0);

        vent.GetComponent<Animator>().SetBool("VentOpen", true);
        animator.SetBool("Venting", true);
        vent.character = gameObject;

        if (pants.GetComponent<Skin>().hasAnim)
        {
            pantsAnim.SetBool("Vent", true);
        }
        if (glasses.GetComponent<Skin>().hasAnim)
        {
            glassAnim.SetBool("Vent", true);
        }
        if (bodyWear.GetComponent<Skin>().hasAnim)
        {
            bodyAnim.SetBool("Vent", true);
        }
        if (hats.GetComponent<Skin>().hasAnim)
        {
            hatsAnim.SetBool("Vent", true);
        }

        transform.position = new Vector3(vent.gameObject.transform.position.x,
            vent.gameObject.transform.position.y, transform.position.z);
        body.velocity = Vector2.zero;

        // The snapped position is written into the data and sent at once, so other clients see the
        // jump to the vent without waiting for the movement throttle.
        myData.x = transform.position.x;
        myData.y = transform.position.y;

        SocketIOComponent.instance.socket.Emit("ping", JsonUtility.ToJson(myData));


        if (myData.isPlayer)
        {
            // Same resets as ResetJoyStick, applied to the player stored in
            // Manager.Instance.mainPlayerInfo, so no stale input carries into the vent.
            Manager.Instance.mainPlayerInfo.joystick.input = Vector2.zero;
            Manager.Instance.mainPlayerInfo.joystick.handle.anchoredPosition = Vector2.zero;
            Manager.Instance.mainPlayerInfo.body.velocity = new Vector2(0, 0);
            Manager.Instance.mainPlayerInfo.joystick.transform.GetChild(0).transform.localPosition =
                new Vector3(0, 0, 0);
            Manager.Instance.gameplayPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Completes entering a vent. It clears the entry flags set by startVentEnter and hides the
    /// glasses, body, pants and name plate. For the local player it shows the connected vents and
    /// the vent panel, and moves the vent button there at double scale with its action switched to
    /// InsideVent.
    /// </summary>
    public void EnterVent()
    {
        glassesSprite.enabled = false;
        bodySprite.enabled = false;
        animator.SetBool("Venting", false);

        if (pants.GetComponent<Skin>().hasAnim)
        {
            pantsAnim.SetBool("Vent", false);
        }
        if (glasses.GetComponent<Skin>().hasAnim)
        {
            glassAnim.SetBool("Vent", false);
        }
        if (bodyWear.GetComponent<Skin>().hasAnim)
        {
            bodyAnim.SetBool("Vent", false);
        }
        if (hats.GetComponent<Skin>().hasAnim)
        {
            hatsAnim.SetBool("Vent", false);
        }
        vent.GetComponent<Animator>().SetBool("VentOpen", false);
        pantSprite.enabled = false;
        namePlate.SetActive(false);
        body.velocity = Vector2.zero;

        interactObject.SetActive(false);

        if (myData.isPlayer)
        {
            vent.GetComponent<Vent>().connectedVents.SetActive(true);
            PlayerAction playerAction = GetComponent<PlayerAction>();
            playerAction.ventButton.GetComponent<Image>().sprite = Manager.Instance.uiInstance.insideVent;
            playerAction.ventButton.activity = Actions.InsideVent;
            playerAction.ventButton.transform.SetParent(Manager.Instance.ventPanel.transform);
            playerAction.ventButton.transform.localScale = new Vector3(playerAction.ventButton.transform.localScale.x * 2,
                playerAction.ventButton.transform.localScale.y * 2, 0);
            Manager.Instance.gameplayPanel.SetActive(false);
            Manager.Instance.ventPanel.SetActive(true);
        }

        // The local transform variable is assigned this.transform, so the character is moved onto
        // the vent with its z kept and recorded as the vent's character.
        Vent _vent = vent.GetComponent<Vent>();
        Transform transform;
        (transform = this.transform).position = new Vector3(vent.gameObject.transform.position.x,
            vent.gameObject.transform.position.y, this.transform.position.z);
        _vent.character = transform.gameObject;
    }

    /// <summary>
    /// Called on the killer. It marks the target's data as dead and hides the target's name plate.
    /// It also disables the target's wall physics and box collider, tags it "Dead" and puts it on
    /// layer 14. The target's own Update then runs the death branch, because myData.isDead is now
    /// true.
    /// </summary>
    public void KillingBlow()
    {
        PlayerMovement pMove = target.GetComponent<PlayerMovement>();
        pMove.namePlate.SetActive(false);
        pMove.myData.isDead = true;
        pMove.wallPhysic.SetActive(false);
        target.GetComponent<BoxCollider2D>().enabled = false;
        target.GetComponent<BoxCollider2D>().enabled = false;
        target.tag = "Dead";
        target.layer = 14;
        animator.SetBool("Killing", false);
    }

    /// <summary>
    /// Zeroes the joystick input, its handle and first child, and the body velocity, so that no
    /// movement carries over from the last touch.
    /// </summary>
    public void ResetJoyStick()
    {
        joystick.input = Vector2.zero;
        joystick.handle.anchoredPosition = Vector2.zero;
        body.velocity = new Vector2(0, 0);
        joystick.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Only acts when the character's x scale is negative. The name plate then gets an x scale of
    /// 1, takes y from the character and gets a z of 0.
    /// </summary>
    public void checkFace()
    {
        if (transform.localScale.x < 0)
        {
            namePlate.transform.localScale = new Vector3(1, transform.localScale.y, 0);
        }
    }

    /// <summary>
    /// Holds a position and id as plain public fields.
    /// </summary>
    public class playerPos
    {
        public float x;
        public float y;
        public string id;
    }

    /// <summary>
    /// Inside PlayerMovement this nested type hides UnityEngine.Color, which is why colours in this
    /// class are written as UnityEngine.Color. Its only field refers to another instance of the
    /// same nested type.
    /// </summary>
    public class Color
    {
        public PlayerMovement.Color pallete;
    }

    /// <summary>
    /// Pairs the id of a killer with the id of another player.
    /// </summary>
    public class killingID
    {
        public string killerID;
        public string id;
    }

    /// <summary>
    /// Among these, the code shown uses Vent and InsideVent for the vent button's activity.
    /// EnterVent switches it to InsideVent and startExitVault switches it back to Vent.
    /// </summary>
    public enum Actions
    {
        Meet,
        PaintBox,
        Kill,
        Task,
        Report,
        Idle,
        Vent,
        InsideVent,
        Sabotage,
        SabotageTask,
        Security
    }
}
