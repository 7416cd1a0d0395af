/*
 * Runs the end-of-round results screen: it lowers the camera, moves the level's collected items
 * and gold into the player's totals with a stepped animation, then grades the round time against
 * per-level gold, silver and bronze limits and pays the medal, time and perfect-round bonuses.
 * Start reads the timer and theme, then after a delay sets a flag that Update turns into a single
 * run of the Count coroutine. Update redraws both columns every frame from PlayerMain's level and
 * player records, so each transfer Count makes shows up at once; Update also moves the camera and
 * the time text and watches for a press on Skip. A Skip press lowers skipTime, which scales most
 * later waits in Count. Count then updates the best-time table, may unlock the next theme, saves,
 * starts GameMain's LoadMain and destroys this object.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// The scene must hold objects named SYSTEM (with PlayerMain and GameMain), ColorBar, Main Camera
/// and SCENE/00LevelSettings. A ParticleSystem must sit on this object or a child for WinParticles,
/// and the Skip button needs a collider that a ray from the camera can hit.
/// </summary>
[System.Serializable]
public class RoundFinisher : MonoBehaviour
{
    /// <summary>
    /// Start moves this object here before anything else, so the place where the results appear is
    /// set in the Inspector and not by the object's own scene position.
    /// </summary>
    public Vector3 startPos;
    /// <summary>
    /// Set by Start once its opening wait ends. Update clears it in the same frame that it starts
    /// Count, so Count runs once for each Start.
    /// </summary>
    private bool count;
    /// <summary>
    /// Set by Count after the item rows are hidden. While it is true, Update slides timeText down
    /// each frame until it reaches its stop height, then clears it.
    /// </summary>
    private bool moveTimeBonus;
    private Camera cam;
    private PlayerMain playerMain;
    /// <summary>
    /// Highlight bar behind the row being paid out; Count changes only its local y, copied from
    /// that row's text, so x and z stay where the scene put them.
    /// </summary>
    private Transform colorBar;
    /// <summary>
    /// Camera velocity in units per second that Update applies each frame; zero means the camera is
    /// still. Start sets it to straight down, and Update zeroes it once a limit is reached.
    /// </summary>
    public Vector3 moveDirection;
    /// <summary>
    /// Round time in seconds, rounded to hundredths in Start. The same value is shown, compared
    /// with the medal limits and stored as a record, so all three agree.
    /// </summary>
    public float totalTime;
    public string displayTime;
    /// <summary>
    /// Overwritten in Start from LevelSettings. 0 selects the mines tables, 1 the indus tables, 2
    /// the temple tables and 3 the bonus tables; any other value matches no branch, which leaves
    /// the level title as it was, gives no award and updates no record.
    /// </summary>
    public int currentTheme = 1;
    /// <summary>
    /// Rows of the level's haul, indexed as Update fills them: 0 gold, 1 extra lives, 2 to 8 the
    /// items from pickaxe to goldmagnet. Update writes indices 0 to 8 every frame, so fewer than
    /// nine entries throws an index error.
    /// </summary>
    public TextMesh[] collectedText;
    /// <summary>
    /// Same row layout as collectedText but showing the player's running totals. Count hides rows
    /// by collectedText.Length, so this array needs at least that many entries.
    /// </summary>
    public TextMesh[] inventoryText;
    /// <summary>
    /// Only index 0 is used, for the new-record or fastest-time line shown after the award.
    /// </summary>
    public TextMesh[] bonusTimeText;
    /// <summary>
    /// Particle materials picked by WinParticles: 0 for gold, 1 for silver, 2 for bronze, so at
    /// least three entries are needed once any medal is won.
    /// </summary>
    public Material[] stars;
    public TextMesh timeText;
    public TextMesh levelText;
    /// <summary>
    /// Multiplier on most waits: 1 at normal speed, 0.3 after Skip is pressed, so a 0.2 s step
    /// becomes 0.06 s. A wait that has already begun keeps its length, because WaitForSeconds takes
    /// the value when it is created. The 1.5 s, 1 s and 5 s waits in Count and all waits in
    /// WinParticles are not scaled.
    /// </summary>
    public float skipTime = 1;
    private Ray ray;
    private GameObject obj;
    private Vector2 hit;
    /// <summary>
    /// Unity runs Start as a coroutine because it returns IEnumerator, so the opening wait does not
    /// block the frame. Each GameObject.Find here must succeed, since a missing object gives null
    /// and the following member access throws.
    /// </summary>
    public IEnumerator Start()
    {
        playerMain = ((PlayerMain)(GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))));
        moveDirection = new Vector3(0, -1, 0);
        colorBar = GameObject.Find("ColorBar").transform;
        cam = ((Camera)(GameObject.Find("Main Camera").GetComponent(typeof(Camera))));
        // Placed before the first Update so the results never show at their scene position.
        transform.position = startPos;
        // Example: a timer of 83.456 s becomes 8345.6, rounds to 8346 and is stored as 83.46.
        totalTime = Mathf.Round(GameMain.mainTimer * 100) / 100;
        timeText.text = "Time : " + SecondsToDisplayTime(totalTime);
        // GameObject.Find with a slash searches by hierarchy path, so 00LevelSettings must be a
        // child of SCENE.
        currentTheme = ((LevelSettings)(GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings)))).thisTheme;
        // Theme picks the title prefix; for level 4 of theme 2 the title reads "TEMPLE 4 CLEARED".
        if (currentTheme == 0)
        {
            levelText.text = "MINES " + GameMain.thisLevel + " CLEARED";
        }
        else
        {
            if (currentTheme == 1)
            {
                levelText.text = "INDUSTRIAL " + GameMain.thisLevel + " CLEARED";
            }
            else
            {
                if (currentTheme == 2)
                {
                    levelText.text = "TEMPLE " + GameMain.thisLevel + " CLEARED";
                }
                else
                {
                    if (currentTheme == 3)
                    {
                        levelText.text = "BONUS " + GameMain.thisLevel + " CLEARED";
                    }
                }
            }
        }
        // Gives the camera time to move down before any transfer begins. With skipTime at 1 this
        // is 3 s.
        yield return new WaitForSeconds(3 * skipTime);
        // Only a flag: Count is started from Update and not from here.
        count = true;
    }
    /// <summary>
    /// Runs every frame while the component is enabled. Because the rows are rebuilt from live
    /// values, Count only has to change the numbers in PlayerMain and the screen follows on the
    /// next frame.
    /// </summary>
    public void Update()
    {
        // Level-side counts come from currentLevel; Count zeroes each one as it adds it to
        // currentPlayer, so this column counts down to 0 while the other counts up.
        collectedText[0].text = "Gold: " + (playerMain.currentLevel.gold);
        collectedText[1].text = "Extra lifes: " + (playerMain.currentLevel.lifes);
        collectedText[2].text = "Pickaxe: " + (playerMain.currentLevel.inventory.pickaxe);
        collectedText[3].text = "Dynamite: " + (playerMain.currentLevel.inventory.dynamite);
        collectedText[4].text = "Booster: " + (playerMain.currentLevel.inventory.booster);
        collectedText[5].text = "Radio: " + (playerMain.currentLevel.inventory.radio);
        collectedText[6].text = "timeStretch : " + (playerMain.currentLevel.inventory.timeStretch);
        collectedText[7].text = "Level hints: " + (playerMain.currentLevel.inventory.levelhint);
        collectedText[8].text = "Goldmagnet: " + (playerMain.currentLevel.inventory.goldmagnet);

        inventoryText[0].text = "Gold: " + (playerMain.currentPlayer.gold);
        inventoryText[1].text = "Extra lifes: " + (playerMain.currentPlayer.lifes);
        inventoryText[2].text = "Pickaxe: " + (playerMain.currentPlayer.inventory.pickaxe);
        inventoryText[3].text = "Dynamite: " + (playerMain.currentPlayer.inventory.dynamite);
        inventoryText[4].text = "Booster: " + (playerMain.currentPlayer.inventory.booster);
        inventoryText[5].text = "Radio: " + (playerMain.currentPlayer.inventory.radio);
        inventoryText[6].text = "timeStretch : " + (playerMain.currentPlayer.inventory.timeStretch);
        inventoryText[7].text = "Level hints: " + (playerMain.currentPlayer.inventory.levelhint);
        inventoryText[8].text = "Goldmagnet: " + (playerMain.currentPlayer.inventory.goldmagnet);


        // Translate moves in the camera's own space, while the limits below test localPosition.y.
        // With the downward speed of 1 unit per second from Start, the camera reaches -0.75 in
        // about 0.75 s.
        if (moveDirection != Vector3.zero)
        {
            cam.transform.Translate(moveDirection * Time.deltaTime);
            // Overshoot in the last frame is removed by snapping y to exactly -0.75 and stopping.
            if (cam.transform.localPosition.y <= -0.75f)
            {
                moveDirection = Vector3.zero;
                var camPosition = cam.transform.localPosition;
                camPosition.y = -0.75f;
                cam.transform.localPosition = camPosition;
            }
            else
            {
                // Limit for upward motion: a positive direction stops at y 0, the same height that
                // Count restores at the end.
                if (cam.transform.localPosition.y > 0)
                {
                    moveDirection = Vector3.zero;
                    var camPosition = cam.transform.localPosition;
                    camPosition.y = 0;
                    cam.transform.localPosition = camPosition;
                }
            }
        }
        // Clearing the flag before StartCoroutine keeps a second Update from starting Count again.
        if (count)
        {
            count = false;
            StartCoroutine(Count());
        }
        // Moves timeText down at 0.5 units per second; the overshoot in the last frame is removed
        // by the clamp below.
        if (moveTimeBonus)
        {
            var textPosition = timeText.transform.localPosition;
            textPosition.y = timeText.transform.localPosition.y - 0.5f * Time.deltaTime;
            timeText.transform.localPosition = textPosition;
            // Stop height for the time text. The same literal is used for the test and the clamp,
            // so changing one means changing both.
            if (timeText.transform.localPosition.y < 0.0769123f)
            {
                moveTimeBonus = false;
                var finalPosition = timeText.transform.localPosition;
                finalPosition.y = 0.0769123f;
                timeText.transform.localPosition = finalPosition;
            }
        }
        // check if user clicked/touched
        var hit = HitDetect();
        if (hit != default(Vector2))
        {
            var obj = ObjectFromPosition(hit);
            // GetMouseButton stays true while the button is held, so this runs every frame of the
            // hold; setting skipTime to 0.3 again has no further effect.
            if (obj != null && obj.name == "Skip")
            {
                skipTime = 0.3f;
            }
        }
    }
    /// <summary>
    /// Runs once per results screen, started by Update. It walks the rows from 8 up to 0, pays out
    /// items, lives and gold, hides the rows, grades the time, pays the bonus gold, updates records
    /// and unlocks, saves, and finally hands control back to GameMain. Most steps wait between
    /// changes so that each one can be seen.
    /// </summary>
    public IEnumerator Count()
    {
        Vector3 barPosition;
        // Each item row follows one pattern: move the bar to the row's y, wait, add the level
        // count to the player's count, zero the level count, play sound 0. The first row waits 0.3
        // before its transfer and the rest 0.2, each followed by a 0.3 pause.
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[8].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.3f * skipTime);
        // Adding before zeroing keeps the sum constant: level 2 and player 5 become level 0 and
        // player 7. Zeroing also means a second run would add nothing more.
        playerMain.currentPlayer.inventory.goldmagnet = playerMain.currentPlayer.inventory.goldmagnet + playerMain.currentLevel.inventory.goldmagnet;
        playerMain.currentLevel.inventory.goldmagnet = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[7].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.levelhint = playerMain.currentPlayer.inventory.levelhint + playerMain.currentLevel.inventory.levelhint;
        playerMain.currentLevel.inventory.levelhint = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[6].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.timeStretch = playerMain.currentPlayer.inventory.timeStretch + playerMain.currentLevel.inventory.timeStretch;
        playerMain.currentLevel.inventory.timeStretch = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[5].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.radio = playerMain.currentPlayer.inventory.radio + playerMain.currentLevel.inventory.radio;
        playerMain.currentLevel.inventory.radio = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[4].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.booster = playerMain.currentPlayer.inventory.booster + playerMain.currentLevel.inventory.booster;
        playerMain.currentLevel.inventory.booster = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[3].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.dynamite = playerMain.currentPlayer.inventory.dynamite + playerMain.currentLevel.inventory.dynamite;
        playerMain.currentLevel.inventory.dynamite = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[2].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        playerMain.currentPlayer.inventory.pickaxe = playerMain.currentPlayer.inventory.pickaxe + playerMain.currentLevel.inventory.pickaxe;
        playerMain.currentLevel.inventory.pickaxe = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[1].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        // Extra lives sit on currentLevel and currentPlayer themselves and not on inventory,
        // unlike the item rows above.
        playerMain.currentPlayer.lifes = playerMain.currentPlayer.lifes + playerMain.currentLevel.lifes;
        playerMain.currentLevel.lifes = 0;
        SoundFX.play(0, skipTime);
        yield return new WaitForSeconds(0.3f * skipTime);
        barPosition = colorBar.localPosition;
        barPosition.y = collectedText[0].transform.localPosition.y;
        colorBar.localPosition = barPosition;
        yield return new WaitForSeconds(0.2f * skipTime);
        // Gold is paid in steps of 1000, then 100, then 10, then the rest. Example with 2350: the
        // 1000 loop runs at 2350 and 1350, leaving 350; the 100 loop runs at 350, 250 and 150,
        // leaving 50; the 10 loop runs at 50, 40, 30 and 20, leaving 10; the final step adds 10,
        // for 2350 in all. Because each test is strict, exactly 1000 is paid as nine 100s, nine
        // 10s and a final 10.
        int i;
        // The counter i only decides how many steps to take; currentLevel.gold is lowered inside
        // the loop after the wait, so the player side goes up a frame before the level side goes
        // down.
        for (i = playerMain.currentLevel.gold; i > 1000; i -= 1000)
        {
            playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 1000;
            SoundFX.play(0, 0.5f);
            yield return new WaitForSeconds(0.07f * skipTime);
            playerMain.currentLevel.gold = playerMain.currentLevel.gold - 1000;
        }
        for (i = playerMain.currentLevel.gold; i > 100; i -= 100)
        {
            playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 100;
            SoundFX.play(0, 0.5f);
            yield return new WaitForSeconds(0.07f * skipTime);
            playerMain.currentLevel.gold = playerMain.currentLevel.gold - 100;
        }
        for (i = playerMain.currentLevel.gold; i > 10; i -= 10)
        {
            playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 10;
            SoundFX.play(0, 0.5f);
            yield return new WaitForSeconds(0.07f * skipTime);
            playerMain.currentLevel.gold = playerMain.currentLevel.gold - 10;
        }
        // Whatever is left after the 10s loop, from 0 to 10, is paid in one step, so the level
        // gold ends at exactly 0.
        playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + playerMain.currentLevel.gold;
        playerMain.currentLevel.gold = 0;
        SoundFX.play(0, 0.5f);
        yield return new WaitForSeconds(0.07f * skipTime);
        // Starts at 1, so the gold row 0 stays visible in both columns while rows 1 onward are
        // hidden to make room for the time bonus text. The renderer shortcut on Component is
        // Unity's older API.
        for (i = 1; i < collectedText.Length; i++)
        {
            collectedText[i].transform.renderer.enabled = false;
            inventoryText[i].transform.renderer.enabled = false;
        }
        yield return new WaitForSeconds(1 * skipTime);
        // Update now slides timeText down. The 0.5 s wait that follows lets it settle before the
        // award lines are written.
        moveTimeBonus = true;
        yield return new WaitForSeconds(0.5f * skipTime);
        // Stays "No" unless a limit below is met; the later branch tests for that exact string.
        var award = "No";
        var bonus = 0;
        var timeBonus = 0;
        var total = 0;
        // physicsLevel 0 grades against the normal tables; any other value uses the Pro tables.
        // Both sets are indexed by GameMain.thisLevel, so each table needs an entry for that
        // level.
        if (playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0)
        {
            if (currentTheme == 0)
            {
                // Limits are tried from gold to bronze and the first one met wins; a time equal to
                // the limit still counts. Within one level, gold should be the smallest limit for
                // the three tiers to order as intended.
                if (totalTime <= playerMain.minesBonusTimes[GameMain.thisLevel].goldTime)
                {
                    award = "GOLD";
                    bonus = 1000;
                    // Time bonus is the time saved against the met limit times 50 for gold, 25 for
                    // silver and 10 for bronze, cut toward zero by the int cast. Example: goldTime
                    // 60 and totalTime 52.5 give 7.5 × 50 = 375; silverTime 70 and 65.5 give 4.5 ×
                    // 25 = 112.5, which becomes 112.
                    timeBonus = ((int)((playerMain.minesBonusTimes[GameMain.thisLevel].goldTime - totalTime) * 50));
                    // Started as a separate coroutine, so the stars play while Count goes on with
                    // the text below.
                    StartCoroutine(WinParticles(0));
                }
                else
                {
                    if (totalTime <= playerMain.minesBonusTimes[GameMain.thisLevel].silverTime)
                    {
                        award = "SILVER";
                        bonus = 500;
                        timeBonus = ((int)((playerMain.minesBonusTimes[GameMain.thisLevel].silverTime - totalTime) * 25));
                        StartCoroutine(WinParticles(1));
                    }
                    else
                    {
                        if (totalTime <= playerMain.minesBonusTimes[GameMain.thisLevel].bronzeTime)
                        {
                            award = "BRONZE";
                            bonus = 250;
                            timeBonus = ((int)((playerMain.minesBonusTimes[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                            StartCoroutine(WinParticles(2));
                        }
                    }
                }
            }
            else
            {
                if (currentTheme == 1)
                {
                    if (totalTime <= playerMain.indusBonusTimes[GameMain.thisLevel].goldTime)
                    {
                        award = "GOLD";
                        bonus = 1000;
                        timeBonus = ((int)((playerMain.indusBonusTimes[GameMain.thisLevel].goldTime - totalTime) * 50));
                        StartCoroutine(WinParticles(0));
                    }
                    else
                    {
                        if (totalTime <= playerMain.indusBonusTimes[GameMain.thisLevel].silverTime)
                        {
                            award = "SILVER";
                            bonus = 500;
                            timeBonus = ((int)((playerMain.indusBonusTimes[GameMain.thisLevel].silverTime - totalTime) * 25));
                            StartCoroutine(WinParticles(1));
                        }
                        else
                        {
                            if (totalTime <= playerMain.indusBonusTimes[GameMain.thisLevel].bronzeTime)
                            {
                                award = "BRONZE";
                                bonus = 250;
                                timeBonus = ((int)((playerMain.indusBonusTimes[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                StartCoroutine(WinParticles(2));
                            }
                        }
                    }
                }
                else
                {
                    if (currentTheme == 2)
                    {
                        if (totalTime <= playerMain.templeBonusTimes[GameMain.thisLevel].goldTime)
                        {
                            award = "GOLD";
                            bonus = 1000;
                            timeBonus = ((int)((playerMain.templeBonusTimes[GameMain.thisLevel].goldTime - totalTime) * 50));
                            StartCoroutine(WinParticles(0));
                        }
                        else
                        {
                            if (totalTime <= playerMain.templeBonusTimes[GameMain.thisLevel].silverTime)
                            {
                                award = "SILVER";
                                bonus = 500;
                                timeBonus = ((int)((playerMain.templeBonusTimes[GameMain.thisLevel].silverTime - totalTime) * 25));
                                StartCoroutine(WinParticles(1));
                            }
                            else
                            {
                                if (totalTime <= playerMain.templeBonusTimes[GameMain.thisLevel].bronzeTime)
                                {
                                    award = "BRONZE";
                                    bonus = 250;
                                    timeBonus = ((int)((playerMain.templeBonusTimes[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                    StartCoroutine(WinParticles(2));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (currentTheme == 3)
                        {
                            if (totalTime <= playerMain.bonusBonusTimes[GameMain.thisLevel].goldTime)
                            {
                                award = "GOLD";
                                bonus = 1000;
                                timeBonus = ((int)((playerMain.bonusBonusTimes[GameMain.thisLevel].goldTime - totalTime) * 50));
                                StartCoroutine(WinParticles(0));
                            }
                            else
                            {
                                if (totalTime <= playerMain.bonusBonusTimes[GameMain.thisLevel].silverTime)
                                {
                                    award = "SILVER";
                                    bonus = 500;
                                    timeBonus = ((int)((playerMain.bonusBonusTimes[GameMain.thisLevel].silverTime - totalTime) * 25));
                                    StartCoroutine(WinParticles(1));
                                }
                                else
                                {
                                    if (totalTime <= playerMain.bonusBonusTimes[GameMain.thisLevel].bronzeTime)
                                    {
                                        award = "BRONZE";
                                        bonus = 250;
                                        timeBonus = ((int)((playerMain.bonusBonusTimes[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                        StartCoroutine(WinParticles(2));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Same grading as above, read from the Pro tables; medal gold, multipliers and
            // particle colors are unchanged.
            if (currentTheme == 0)
            {
                if (totalTime <= playerMain.minesBonusTimesPro[GameMain.thisLevel].goldTime)
                {
                    award = "GOLD";
                    bonus = 1000;
                    timeBonus = ((int)((playerMain.minesBonusTimesPro[GameMain.thisLevel].goldTime - totalTime) * 50));
                    StartCoroutine(WinParticles(0));
                }
                else
                {
                    if (totalTime <= playerMain.minesBonusTimesPro[GameMain.thisLevel].silverTime)
                    {
                        award = "SILVER";
                        bonus = 500;
                        timeBonus = ((int)((playerMain.minesBonusTimesPro[GameMain.thisLevel].silverTime - totalTime) * 25));
                        StartCoroutine(WinParticles(1));
                    }
                    else
                    {
                        if (totalTime <= playerMain.minesBonusTimesPro[GameMain.thisLevel].bronzeTime)
                        {
                            award = "BRONZE";
                            bonus = 250;
                            timeBonus = ((int)((playerMain.minesBonusTimesPro[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                            StartCoroutine(WinParticles(2));
                        }
                    }
                }
            }
            else
            {
                if (currentTheme == 1)
                {
                    if (totalTime <= playerMain.indusBonusTimesPro[GameMain.thisLevel].goldTime)
                    {
                        award = "GOLD";
                        bonus = 1000;
                        timeBonus = ((int)((playerMain.indusBonusTimesPro[GameMain.thisLevel].goldTime - totalTime) * 50));
                        StartCoroutine(WinParticles(0));
                    }
                    else
                    {
                        if (totalTime <= playerMain.indusBonusTimesPro[GameMain.thisLevel].silverTime)
                        {
                            award = "SILVER";
                            bonus = 500;
                            timeBonus = ((int)((playerMain.indusBonusTimesPro[GameMain.thisLevel].silverTime - totalTime) * 25));
                            StartCoroutine(WinParticles(1));
                        }
                        else
                        {
                            if (totalTime <= playerMain.indusBonusTimesPro[GameMain.thisLevel].bronzeTime)
                            {
                                award = "BRONZE";
                                bonus = 250;
                                timeBonus = ((int)((playerMain.indusBonusTimesPro[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                StartCoroutine(WinParticles(2));
                            }
                        }
                    }
                }
                else
                {
                    if (currentTheme == 2)
                    {
                        if (totalTime <= playerMain.templeBonusTimesPro[GameMain.thisLevel].goldTime)
                        {
                            award = "GOLD";
                            bonus = 1000;
                            timeBonus = ((int)((playerMain.templeBonusTimesPro[GameMain.thisLevel].goldTime - totalTime) * 50));
                            StartCoroutine(WinParticles(0));
                        }
                        else
                        {
                            if (totalTime <= playerMain.templeBonusTimesPro[GameMain.thisLevel].silverTime)
                            {
                                award = "SILVER";
                                bonus = 500;
                                timeBonus = ((int)((playerMain.templeBonusTimesPro[GameMain.thisLevel].silverTime - totalTime) * 25));
                                StartCoroutine(WinParticles(1));
                            }
                            else
                            {
                                if (totalTime <= playerMain.templeBonusTimesPro[GameMain.thisLevel].bronzeTime)
                                {
                                    award = "BRONZE";
                                    bonus = 250;
                                    timeBonus = ((int)((playerMain.templeBonusTimesPro[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                    StartCoroutine(WinParticles(2));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (currentTheme == 3)
                        {
                            if (totalTime <= playerMain.bonusBonusTimesPro[GameMain.thisLevel].goldTime)
                            {
                                award = "GOLD";
                                bonus = 1000;
                                timeBonus = ((int)((playerMain.bonusBonusTimesPro[GameMain.thisLevel].goldTime - totalTime) * 50));
                                StartCoroutine(WinParticles(0));
                            }
                            else
                            {
                                if (totalTime <= playerMain.bonusBonusTimesPro[GameMain.thisLevel].silverTime)
                                {
                                    award = "SILVER";
                                    bonus = 500;
                                    timeBonus = ((int)((playerMain.bonusBonusTimesPro[GameMain.thisLevel].silverTime - totalTime) * 25));
                                    StartCoroutine(WinParticles(1));
                                }
                                else
                                {
                                    if (totalTime <= playerMain.bonusBonusTimesPro[GameMain.thisLevel].bronzeTime)
                                    {
                                        award = "BRONZE";
                                        bonus = 250;
                                        timeBonus = ((int)((playerMain.bonusBonusTimesPro[GameMain.thisLevel].bronzeTime - totalTime) * 10));
                                        StartCoroutine(WinParticles(2));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // With a medal, the award, bonuses and total are shown and paid. Without one, only the
        // record check and unlocks run, and no bonus gold is added.
        if (award != "No")
        {
            // The breakdown grows one line every 0.5 × skipTime: time, then the award, then bonus
            // gold, then time bonus.
            timeText.text = "Time : " + SecondsToDisplayTime(totalTime);
            yield return new WaitForSeconds(0.5f * skipTime);
            timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !";
            yield return new WaitForSeconds(0.5f * skipTime);
            timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus;
            yield return new WaitForSeconds(0.5f * skipTime);
            timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus;
            yield return new WaitForSeconds(0.5f * skipTime);
            // Scales with physicsLevel: 0 gives 500 and 1 gives 1000. Example total of a perfect
            // round with physicsLevel 0: gold medal 1000 + time bonus 381 + 500 = 1881.
            var perfectBonus = (playerMain.currentPlayer.playerSystemSettings.physicsLevel + 1) * 500;
            total = bonus + timeBonus + (GameMain.perfectRound ? perfectBonus : 0);
            // Only a perfect round shows the Perfect Lap Bonus line and is paid it.
            if (GameMain.perfectRound)
            {
                timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus;
                yield return new WaitForSeconds(0.5f * skipTime);
                timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus + "\nTotal: " + total;
            }
            else
            {
                timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
                yield return new WaitForSeconds(0.5f * skipTime);
                timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
            }
            // Sound 14 plays once the total is on screen. The 1.5 s wait after it is not scaled by
            // skipTime.
            SoundFX.play(14, 1);
            yield return new WaitForSeconds(1.5f);
            if (currentTheme == 0)
            {
                // In this medal path a tie with the stored time counts as a new record, so the
                // current player's name replaces the holder's on an equal time.
                if (totalTime <= playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime)
                {
                    playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                    playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                    bonusTimeText[0].text = "New Record !";
                    bonusTimeText[0].transform.renderer.enabled = true;
                    // Records are saved on both sides of the comparison, so a save happens whether
                    // or not the time beat the stored one.
                    playerMain.SaveRecords();
                }
                else
                {
                    // Disabling the component stops Update: the rows are no longer refreshed, the
                    // camera and time text stop moving and Skip presses are no longer read. Count
                    // keeps running, because disabling a MonoBehaviour does not stop coroutines
                    // already running on it. The same happens in every other fastest-time branch.
                    enabled = false;
                    // Shows the stored best time and its holder's name; SecondsToDisplayTime
                    // formats the stored value the same way as the round time.
                    bonusTimeText[0].text = "fastest so far: " + SecondsToDisplayTime(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName;
                    bonusTimeText[0].transform.renderer.enabled = true;
                    playerMain.SaveRecords();
                }
                // Clearing the last entry of this theme's table unlocks the next theme, once: only
                // while it is the player's highest theme. The player's theme goes up by one and
                // level resets to 0. The last-played level becomes the new theme's first level, 1.
                if (GameMain.thisLevel == playerMain.minesPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                {
                    playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                    playerMain.currentPlayer.level = 0;
                    yield return new WaitForSeconds(1);
                    bonusTimeText[0].transform.renderer.enabled = false;
                    timeText.transform.renderer.enabled = true;
                    timeText.text = "Contratulations!\nYou have unlocked Industrial Area";
                    // Sets the next session to start at the newly opened theme, and the return
                    // target tells GameMain to load the theme select screen.
                    playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 1;
                    playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                    GameMain.returnfromplaying = "LoadThemeSelect";
                    SoundFX.play(14, 1);
                    yield return new WaitForSeconds(5);
                }
                else
                {
                    // In demo mode, clearing level index 2 unlocks the next theme with the same
                    // steps, wherever that level falls in the table.
                    if (GameMain.demoMode && GameMain.thisLevel == 2)
                    {
                        playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                        playerMain.currentPlayer.level = 0;
                        yield return new WaitForSeconds(1);
                        bonusTimeText[0].transform.renderer.enabled = false;
                        timeText.transform.renderer.enabled = true;
                        timeText.text = "Contratulations!\nYou have unlocked Industrial Area";
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 1;
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                        GameMain.returnfromplaying = "LoadThemeSelect";
                        SoundFX.play(14, 1);
                        yield return new WaitForSeconds(5);
                    }
                }
            }
            else
            {
                if (currentTheme == 1)
                {
                    if (totalTime <= playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime)
                    {
                        playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                        playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                        bonusTimeText[0].text = "New Record !";
                        bonusTimeText[0].transform.renderer.enabled = true;
                        playerMain.SaveRecords();
                    }
                    else
                    {
                        enabled = false;
                        bonusTimeText[0].text = "fastest so far: " + SecondsToDisplayTime(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName;
                        bonusTimeText[0].transform.renderer.enabled = true;
                        playerMain.SaveRecords();
                    }
                    if (GameMain.thisLevel == playerMain.indusPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                    {
                        playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                        playerMain.currentPlayer.level = 0;
                        yield return new WaitForSeconds(1);
                        bonusTimeText[0].transform.renderer.enabled = false;
                        timeText.transform.renderer.enabled = true;
                        timeText.text = "Contratulations!\nYou have unlocked Temple Area";
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 2;
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                        GameMain.returnfromplaying = "LoadThemeSelect";
                        SoundFX.play(14, 1);
                        yield return new WaitForSeconds(5);
                    }
                    else
                    {
                        if (GameMain.demoMode && GameMain.thisLevel == 2)
                        {
                            playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                            playerMain.currentPlayer.level = 0;
                            yield return new WaitForSeconds(1);
                            bonusTimeText[0].transform.renderer.enabled = false;
                            timeText.transform.renderer.enabled = true;
                            timeText.text = "Contratulations!\nYou have unlocked Temple Area";
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 2;
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                            GameMain.returnfromplaying = "LoadThemeSelect";
                            SoundFX.play(14, 1);
                            yield return new WaitForSeconds(5);
                        }
                    }
                }
                else
                {
                    if (currentTheme == 2)
                    {
                        if (totalTime <= playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime)
                        {
                            playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                            playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                            bonusTimeText[0].text = "New Record !";
                            bonusTimeText[0].transform.renderer.enabled = true;
                            playerMain.SaveRecords();
                        }
                        else
                        {
                            enabled = false;
                            bonusTimeText[0].text = "fastest so far: " + SecondsToDisplayTime(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName;
                            bonusTimeText[0].transform.renderer.enabled = true;
                            playerMain.SaveRecords();
                        }
                        if (GameMain.thisLevel == playerMain.templePlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                        {
                            playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                            playerMain.currentPlayer.level = 0;
                            yield return new WaitForSeconds(1);
                            bonusTimeText[0].transform.renderer.enabled = false;
                            timeText.transform.renderer.enabled = true;
                            timeText.text = "Contratulations!\nYou have unlocked Bonus Area";
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 3;
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                            GameMain.returnfromplaying = "LoadThemeSelect";
                            SoundFX.play(14, 1);
                            yield return new WaitForSeconds(5);
                        }
                        else
                        {
                            if (GameMain.demoMode && GameMain.thisLevel == 2)
                            {
                                playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                playerMain.currentPlayer.level = 0;
                                yield return new WaitForSeconds(1);
                                bonusTimeText[0].transform.renderer.enabled = false;
                                timeText.transform.renderer.enabled = true;
                                timeText.text = "Contratulations!\nYou have unlocked Bonus Area";
                                playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 3;
                                playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                                GameMain.returnfromplaying = "LoadThemeSelect";
                                SoundFX.play(14, 1);
                                yield return new WaitForSeconds(5);
                            }
                        }
                    }
                    else
                    {
                        if (currentTheme == 3)
                        {
                            if (totalTime <= playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime)
                            {
                                playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                                playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                                bonusTimeText[0].text = "New Record !";
                                bonusTimeText[0].transform.renderer.enabled = true;
                                playerMain.SaveRecords();
                            }
                            else
                            {
                                enabled = false;
                                bonusTimeText[0].text = "fastest so far: " + SecondsToDisplayTime(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName;
                                bonusTimeText[0].transform.renderer.enabled = true;
                                playerMain.SaveRecords();
                            }
                            // For theme 3 the unlock raises theme, resets level and shows timeText
                            // again without setting a message, lastPlayed values or a return
                            // target.
                            if (GameMain.thisLevel == playerMain.bonusPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                            {
                                playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                playerMain.currentPlayer.level = 0;
                                yield return new WaitForSeconds(1);
                                bonusTimeText[0].transform.renderer.enabled = false;
                                timeText.transform.renderer.enabled = true;
                                SoundFX.play(14, 1);
                                yield return new WaitForSeconds(5);
                            }
                            else
                            {
                                if (GameMain.demoMode && GameMain.thisLevel == 2)
                                {
                                    playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                    playerMain.currentPlayer.level = 0;
                                    yield return new WaitForSeconds(1);
                                    bonusTimeText[0].transform.renderer.enabled = false;
                                    timeText.transform.renderer.enabled = true;
                                    SoundFX.play(14, 1);
                                    yield return new WaitForSeconds(5);
                                }
                            }
                        }
                    }
                }
            }
            // Paying the bonus uses the same 1000, 100 and 10 steps as the level gold, and each
            // step redraws the breakdown so the Total line counts down.
            yield return new WaitForSeconds(1.5f);
            // Example with total 1881: one 1000 step leaves 881; the 100 loop runs at 881 down to
            // 181, eight steps, leaving 81; the 10 loop runs at 81 down to 11, eight steps,
            // leaving 1; the final step adds 1. Each redraw shows total before it is lowered, so
            // the first frame reads 1881.
            for (i = total; i > 1000; i -= 1000)
            {
                playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 1000;
                SoundFX.play(0, 0.5f);
                if (GameMain.perfectRound)
                {
                    timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus + "\nTotal: " + total;
                }
                else
                {
                    timeText.text = "Time: " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
                }
                yield return new WaitForSeconds(0.07f * skipTime);
                total = total - 1000;
            }
            for (i = total; i > 100; i -= 100)
            {
                playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 100;
                SoundFX.play(0, 0.5f);
                if (GameMain.perfectRound)
                {
                    timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus + "\nTotal: " + total;
                }
                else
                {
                    timeText.text = "Time: " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
                }
                yield return new WaitForSeconds(0.07f * skipTime);
                total = total - 100;
            }
            for (i = total; i > 10; i -= 10)
            {
                playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + 10;
                SoundFX.play(0, 0.5f);
                if (GameMain.perfectRound)
                {
                    timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus + "\nTotal: " + total;
                }
                else
                {
                    timeText.text = "Time: " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
                }
                yield return new WaitForSeconds(0.07f * skipTime);
                total = total - 10;
            }
            // Pays the last 0 to 10 gold and redraws once more so the Total line ends at 0.
            playerMain.currentPlayer.gold = playerMain.currentPlayer.gold + total;
            total = 0;
            if (GameMain.perfectRound)
            {
                timeText.text = "Time : " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + "\n Perfect Lap Bonus: " + perfectBonus + "\nTotal: " + total;
            }
            else
            {
                timeText.text = "Time: " + SecondsToDisplayTime(totalTime) + "\n" + award + " AWARDED !" + "\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus + " \nTotal: " + total;
            }
        }
        else
        {
            // Without a medal, only a strictly faster time sets a record; a tie shows the existing
            // fastest time instead. Unlocks follow the same rules as in the medal path.
            if (currentTheme == 0)
            {
                if (totalTime < playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime)
                {
                    playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                    playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                    bonusTimeText[0].text = "New Record !";
                    bonusTimeText[0].transform.renderer.enabled = true;
                    playerMain.SaveRecords();
                }
                else
                {
                    enabled = false;
                    bonusTimeText[0].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName;
                    bonusTimeText[0].transform.renderer.enabled = true;
                    playerMain.SaveRecords();
                }
                if (GameMain.thisLevel == playerMain.minesPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                {
                    playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                    playerMain.currentPlayer.level = 0;
                    yield return new WaitForSeconds(1);
                    bonusTimeText[0].transform.renderer.enabled = false;
                    timeText.transform.renderer.enabled = true;
                    timeText.text = "Contratulations!\nYou have unlocked Industrial Area";
                    playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 1;
                    playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                    GameMain.returnfromplaying = "LoadThemeSelect";
                    SoundFX.play(14, 1);
                    yield return new WaitForSeconds(5);
                }
                else
                {
                    if (GameMain.demoMode && GameMain.thisLevel == 2)
                    {
                        playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                        playerMain.currentPlayer.level = 0;
                        yield return new WaitForSeconds(1);
                        bonusTimeText[0].transform.renderer.enabled = false;
                        timeText.transform.renderer.enabled = true;
                        timeText.text = "Contratulations!\nYou have unlocked Industrial Area";
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 1;
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                        GameMain.returnfromplaying = "LoadThemeSelect";
                        SoundFX.play(14, 1);
                        yield return new WaitForSeconds(5);
                    }
                }
            }
            else
            {
                if (currentTheme == 1)
                {
                    if (totalTime < playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime)
                    {
                        playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                        playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                        bonusTimeText[0].text = "New Record !";
                        bonusTimeText[0].transform.renderer.enabled = true;
                        playerMain.SaveRecords();
                    }
                    else
                    {
                        enabled = false;
                        bonusTimeText[0].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName;
                        bonusTimeText[0].transform.renderer.enabled = true;
                        playerMain.SaveRecords();
                    }
                    if (GameMain.thisLevel == playerMain.indusPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                    {
                        playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                        playerMain.currentPlayer.level = 0;
                        yield return new WaitForSeconds(1);
                        bonusTimeText[0].transform.renderer.enabled = false;
                        timeText.transform.renderer.enabled = true;
                        timeText.text = "Contratulations!\nYou have unlocked Temple Area";
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 2;
                        playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                        GameMain.returnfromplaying = "LoadThemeSelect";
                        SoundFX.play(14, 1);
                        yield return new WaitForSeconds(5);
                    }
                    else
                    {
                        if (GameMain.demoMode && GameMain.thisLevel == 2)
                        {
                            playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                            playerMain.currentPlayer.level = 0;
                            yield return new WaitForSeconds(1);
                            bonusTimeText[0].transform.renderer.enabled = false;
                            timeText.transform.renderer.enabled = true;
                            timeText.text = "Contratulations!\nYou have unlocked Temple Area";
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 2;
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                            GameMain.returnfromplaying = "LoadThemeSelect";
                            SoundFX.play(14, 1);
                            yield return new WaitForSeconds(5);
                        }
                    }
                }
                else
                {
                    if (currentTheme == 2)
                    {
                        if (totalTime < playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime)
                        {
                            playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                            playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                            bonusTimeText[0].text = "New Record !";
                            bonusTimeText[0].transform.renderer.enabled = true;
                            playerMain.SaveRecords();
                        }
                        else
                        {
                            enabled = false;
                            bonusTimeText[0].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName;
                            bonusTimeText[0].transform.renderer.enabled = true;
                            playerMain.SaveRecords();
                        }
                        if (GameMain.thisLevel == playerMain.templePlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                        {
                            playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                            playerMain.currentPlayer.level = 0;
                            yield return new WaitForSeconds(1);
                            bonusTimeText[0].transform.renderer.enabled = false;
                            timeText.transform.renderer.enabled = true;
                            timeText.text = "Contratulations!\nYou have unlocked Bonus Area";
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 3;
                            playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                            GameMain.returnfromplaying = "LoadThemeSelect";
                            SoundFX.play(14, 1);
                            yield return new WaitForSeconds(5);
                        }
                        else
                        {
                            if (GameMain.demoMode && GameMain.thisLevel == 2)
                            {
                                playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                playerMain.currentPlayer.level = 0;
                                yield return new WaitForSeconds(1);
                                bonusTimeText[0].transform.renderer.enabled = false;
                                timeText.transform.renderer.enabled = true;
                                timeText.text = "Contratulations!\nYou have unlocked Bonus Area";
                                playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = 3;
                                playerMain.currentPlayer.playerSystemSettings.lastPlayedLevel = 1;
                                GameMain.returnfromplaying = "LoadThemeSelect";
                                SoundFX.play(14, 1);
                                yield return new WaitForSeconds(5);
                            }
                        }
                    }
                    else
                    {
                        if (currentTheme == 3)
                        {
                            if (totalTime < playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime)
                            {
                                playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime = totalTime;
                                playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName = playerMain.currentPlayer.name;
                                bonusTimeText[0].text = "New Record !";
                                bonusTimeText[0].transform.renderer.enabled = true;
                                playerMain.SaveRecords();
                            }
                            else
                            {
                                enabled = false;
                                bonusTimeText[0].text = "Fastest Time Easy: " + SecondsToDisplayTime(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime) + "by " + playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName;
                                bonusTimeText[0].transform.renderer.enabled = true;
                                playerMain.SaveRecords();
                            }
                            if (GameMain.thisLevel == playerMain.bonusPlayerLevelTimes.Length - 1 && playerMain.currentPlayer.theme == currentTheme)
                            {
                                playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                playerMain.currentPlayer.level = 0;
                                yield return new WaitForSeconds(1);
                                bonusTimeText[0].transform.renderer.enabled = false;
                                timeText.transform.renderer.enabled = true;
                                SoundFX.play(14, 1);
                                yield return new WaitForSeconds(5);
                            }
                            else
                            {
                                if (GameMain.demoMode && GameMain.thisLevel == 2)
                                {
                                    playerMain.currentPlayer.theme = playerMain.currentPlayer.theme + 1;
                                    playerMain.currentPlayer.level = 0;
                                    yield return new WaitForSeconds(1);
                                    bonusTimeText[0].transform.renderer.enabled = false;
                                    timeText.transform.renderer.enabled = true;
                                    SoundFX.play(14, 1);
                                    yield return new WaitForSeconds(5);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Player stats are written after every round, medal or not, and after any theme unlock
        // above, so the raised theme is part of what is written.
        playerMain.WritePlayerStats();
        yield return new WaitForSeconds(1);
        // Two waits: a fixed 1 s, then 2 × skipTime. LoadMain is started on the GameMain
        // component, so that coroutine belongs to GameMain and goes on after this object is
        // destroyed.
        yield return new WaitForSeconds(2 * skipTime);
        ((GameMain)(GameObject.Find("SYSTEM").GetComponent(typeof(GameMain)))).StartCoroutine(((GameMain)(GameObject.Find("SYSTEM").GetComponent(typeof(GameMain)))).LoadMain());
        var camPosition = cam.transform.localPosition;
        camPosition.y = 0;
        cam.transform.localPosition = camPosition;
        // Destroying this object, at the end of the frame, also ends this coroutine. The camera is
        // put back to y 0 first so that it is not left at the lowered results position.
        Destroy(gameObject);
    }
    /// <summary>
    /// Sets the star material for the medal (0 gold, 1 silver, 2 bronze), waits 1 s, emits for 2 s,
    /// then stops. It finds the first ParticleSystem on this object or its children each time, and
    /// none of its waits use skipTime.
    /// </summary>
    public IEnumerator WinParticles(int color)
    {
        var particle = GetComponentInChildren(typeof(ParticleSystem)).particleSystem;
        particle.renderer.material = stars[color];
        yield return new WaitForSeconds(1);
        particle.enableEmission = true;
        yield return new WaitForSeconds(2);
        GetComponentInChildren(typeof(ParticleSystem)).particleSystem.enableEmission = false;
    }
    /// <summary>
    /// Formats seconds as minutes, seconds and hundredths. Example: 83.46 gives 1 minute, 23
    /// seconds and .46, shown as "01:23.46". Minutes do not wrap into hours, so 3725.5 s reads
    /// "62:05.50".
    /// </summary>
    public string SecondsToDisplayTime(float timeInSeconds)
    {
        // Rounded to hundredths first, so a fraction of .995 or more carries into the seconds.
        timeInSeconds = Mathf.Round(timeInSeconds * 100) / 100;
        float minutes = Mathf.FloorToInt(timeInSeconds / 60);
        float seconds = Mathf.FloorToInt(timeInSeconds - minutes * 60);
        // Whatever is left below one second; float error such as .4599 is hidden by the two-place
        // format below.
        float fraction = timeInSeconds - (minutes * 60) - seconds;
        // "{0:00}" pads to two digits, and "{2:.00}" writes the fraction with its leading point
        // and two places, so 0 shows as ".00".
        return string.Format("{0:00}:{1:00}{2:.00}", minutes, seconds, fraction);
    }
    /// <summary>
    /// Casts a ray from the camera through a screen point and returns the GameObject of the nearest
    /// 3D collider hit, or null if it hits nothing. 2D colliders are not tested.
    /// </summary>
    public GameObject ObjectFromPosition(Vector2 position)
    {
        GameObject obj = null;
        RaycastHit hit = new RaycastHit();
        Ray ray = cam.ScreenPointToRay(position);
        if (Physics.Raycast(ray, out hit))
        {
            obj = hit.collider.gameObject;
        }
        return obj;
    }
    /// <summary>
    /// Returns the first touch's screen position if there is any touch, else the mouse position
    /// while the left button is held, else the zero vector that Update treats as no input.
    /// </summary>
    public Vector2 HitDetect()
    {
        Vector2 hit = new Vector2();
        if (Input.touchCount > 0)
        {
            // Touch wins over the mouse, and only the first touch is read, so further fingers are
            // ignored.
            hit = Input.GetTouch(0).position;
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                hit = Input.mousePosition;
            }
        }
        return hit;
    }
}
