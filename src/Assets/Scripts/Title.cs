/*
 * Runs the title screen: it loads saved data on first entry, shows the background bubbles, handles
 * taps on the start button, gift slots, icon ad and bubbles, and handles the Android back key.
 * StartTitle prepares the screen and, on its first call, starts a load and waits in
 * WaitForInitialize before AfterLoadProcess. Gifts come either from newly installed apps, checked
 * against a 30-minute window, or from taps on the icon ad once the gift stock is used up.
 * ReserveLoad, processingGiftInfo and main.isDialog together block input while loading, gift
 * display or dialogs are in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Title : MonoBehaviour {
    /// <summary>
    /// Stays true until the first load finishes; Update ignores all input while it is set, and
    /// StartTitle uses it to decide whether to load.
    /// </summary>
    bool ReserveLoad = true;
    public Color[] BGColor;

    main scrMain;
    /// <summary>
    /// Tracks whether a bubble generator is running, so that Update does not create another one
    /// every frame.
    /// </summary>
    bool isAwaProcessing;
    TrayMenu scrTray;
    ForYou scrForYou;
    GMAdStir scrAdForYou;
    /// <summary>
    /// Set while the gift info panel is shown, so that title taps are not processed under it.
    /// </summary>
    bool processingGiftInfo;
    Achieve scrAchi;
    /// <summary>
    /// Bubble generation is checked before the scene test, so bubbles can start whenever the
    /// title's parent is active, not only in the title scene.
    /// </summary>
    void Update() {
        // isLook Achieve sprite
        if(main.Scene == SCENE_ID.ACHIEVE) return;

        if(!isAwaProcessing && transform.parent.gameObject.activeSelf) {
            StartAwa();
        }
        if(main.Scene != SCENE_ID.TITLE) return;
        if(ReserveLoad) return;
        // Dialogs and the gift panel block input, including the back key handling below.
        if(main.isDialog || processingGiftInfo) {
            return;
        }
        if(input.isTap && input.FirstHit) {
            switch(input.FirstHit.collider.name) {
                case "Start":
                    // StartGameProcess disables the start collider first, so repeated taps during
                    // the fade do not start it twice.
                    StartCoroutine(StartGameProcess());
                    break;
                case "Trial":
                    break;
                case "GiftItem1":
                    scrForYou.TappedForYou(0);
                    break;
                case "GiftItem2":
                    scrForYou.TappedForYou(1);
                    break;
                case "GiftItem3":
                    scrForYou.TappedForYou(2);
                    break;
                case "AdStirForYou":
                case "ForYouBG":
                    // tap adstir ad
                    if(scrAdForYou.isSuccessShowIconAd()) {
                        Debug.Log("gift candy. tapped adstir");
                        transform.root.FindChild("System").GetComponent<SoomStoreMain>().GiftCandy(1);
                        transform.root.GetComponent<main>().RedrawCoinCandyLevel();
                        if(scrMain.ForYouNum < 999)
                            scrMain.ForYouNum++;
                        if(scrMain.GiftStock <= 0) {
                            scrAchi.CheckAchieveForYouAdTap();
                        }
                    }
                    break;
            }
            // Any tapped collider tagged "Piece" is treated as a bubble, independent of the name
            // cases above.
            if(input.FirstHit.collider.tag == "Piece") {
                input.FirstHit.collider.gameObject.GetComponent<Awa>().TouchedAwa();
            }
        }
        // The back key is handled only while the tray menu is closed; a pending save is written
        // before the exit prompt.
        if(!scrTray.isOpen) {
            if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
                Debug.Log("press back.");
                if(main.ReserveSave)
                    transform.root.GetComponent<save>().SaveData();
                transform.root.FindChild("System").GetComponent<GMGameFeat>().ExitPopup();
            }
        }
    }
    IEnumerator StartGameProcess() {
        // The fade and the wait both last 0.5 seconds, so the scene switch happens under a fully
        // black screen.
        transform.FindChild("Start").GetComponent<BoxCollider2D>().enabled = false;
        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f, 0f, 0f, 1f),
                                                                     0.5f, FADE_TYPE.FOREGROUND);
        yield return new WaitForSeconds(0.5f);
        // BGColor[0] is the in-game background; the title uses only indices 1 and up.
        transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().backgroundColor = BGColor[0];
        EndAwa();
        // Players who have not finished the tutorial go to the battle tutorial instead of the map.
        if(!scrMain.isTutorialDone) {
            transform.root.FindChild("Game").GetComponent<Tutorial>().StartBattleTutorial();
        } else {
            transform.root.FindChild("Game/Map").GetComponent<Map>().StartMap();
        }
    }
    public void StartTitle() {
        if(!scrMain) scrMain = transform.root.GetComponent<main>();
        if(!scrForYou) scrForYou = transform.FindChild("ForYou").GetComponent<ForYou>();
        if(!scrAdForYou) scrAdForYou = transform.root.FindChild("UICameraPos/AdStirForYou").GetComponent<GMAdStir>();
        if(!scrAchi) scrAchi = transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>();
        // Unlike the lazily cached references above, the tray reference is fetched again on every
        // call.
        scrTray = transform.root.FindChild("UICameraPos/UI/Tray").GetComponent<TrayMenu>();

        this.gameObject.SetActive(true);
        main.Scene = SCENE_ID.TITLE;
        transform.root.FindChild("PuzzleCameraPos").gameObject.SetActive(false);

        transform.FindChild("Start").GetComponent<BoxCollider2D>().enabled = true;
        GameObject tray = transform.root.FindChild("UICameraPos/UI/Tray").gameObject;
        tray.SetActive(true);
        tray.GetComponent<TrayMenu>().StartTrayMenu();
        // Random.Range with ints excludes the upper bound, so this picks from index 1 to the last
        // entry; BGColor needs at least two entries.
        Color tmpC = BGColor[Random.Range(1, BGColor.Length)];
        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(tmpC, 0.5f, FADE_TYPE.MENU_BG);
        transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().backgroundColor = tmpC;

        // reset scroll property
        Vector3 init = transform.root.FindChild("UICameraPos").position;
        init.x = 0.0f;
        transform.root.FindChild("UICameraPos").position = init;

        // Setup some objects
        SetupMenu();

        // if ReserveLoad, Do Load
        if(ReserveLoad) {
            // The load runs asynchronously, so AfterLoadProcess must wait for the coroutine; later
            // calls skip the load and run it directly.
            transform.root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.APP_LAUNCH);
            StartCoroutine(WaitForInitialize());
        } else {
            AfterLoadProcess();
        }
    }

    /// <summary>
    /// Polls the save component once per frame until loading ends. It then refreshes the sign-in
    /// name, sends achievements if signed in and runs AfterLoadProcess.
    /// </summary>
    IEnumerator WaitForInitialize() {
        save scrSave = transform.root.GetComponent<save>();
        // wait for loading. in call this func, load is processed.
        while(scrSave.isLoadingStrage) {
            yield return null;
        }
        // Refresh google name
        transform.root.FindChild("UICameraPos/UI/Tray/GoogleSignIn").GetComponent<GoogleSignIn>().RefreshSignInUserName();
        // After Load process
        if(transform.root.FindChild("System").GetComponent<GooglePGS>().isSignedIn()) {
            transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().SendAchieveToGoogle();
        }
        AfterLoadProcess();
        // Cleared last, so title input stays blocked until all post-load work is done.
        ReserveLoad = false;
    }
    /// <summary>
    /// Grants app achievements and resolves pending gifts before redrawing coin, candy and level,
    /// so the redraw shows any changes they made.
    /// </summary>
    void AfterLoadProcess() {
        // Check and achieve if installe special apps
        CheckProduct();
        // Check gift for "for you"
        CheckGift();
        // redraw parameter
        scrMain.RedrawCoinCandyLevel(transform);
        // refresh google user name
        RefreshGoogleUserName();
    }
    /// <summary>
    /// Does nothing while the title is inactive. Otherwise it writes the same label to the name
    /// text and its four shadow copies.
    /// </summary>
    public void RefreshGoogleUserName() {
        if(!gameObject.activeInHierarchy)
            return;
        GooglePGS googlepgs = transform.root.FindChild("System").GetComponent<GooglePGS>();
        string userName = string.Empty;
        if(googlepgs.isSignedIn()) {
            // When not signed in the label stays empty, which clears all five texts.
            userName = googlepgs.GoogleUserName + "'s";
        }
        transform.FindChild("TitleName/UserName").GetComponent<TextMesh>().text = userName;
        transform.FindChild("TitleName/UserNameShadow0").GetComponent<TextMesh>().text = userName;
        transform.FindChild("TitleName/UserNameShadow1").GetComponent<TextMesh>().text = userName;
        transform.FindChild("TitleName/UserNameShadow2").GetComponent<TextMesh>().text = userName;
        transform.FindChild("TitleName/UserNameShadow3").GetComponent<TextMesh>().text = userName;
    }
    public void RedrawSavedDataForTitle() {
        transform.root.FindChild("UICameraPos/UI/Tray/Language/Language").GetComponent<Language>().Redraw(true);
    }
    /// <summary>
    /// Sets the flag only when no generator child exists yet; the generator keeps its prefab Z
    /// position after being parented.
    /// </summary>
    void StartAwa() {
        if(!transform.FindChild("AwaGenerator")) {
            isAwaProcessing = true;
            GameObject awa = (GameObject)Instantiate(Resources.Load("Menu/AwaGenerator"));
            awa.name = "AwaGenerator";
            float tmp = awa.transform.localPosition.z;
            awa.transform.parent = transform;
            awa.transform.localPosition = new Vector3(0, 0, tmp);
            awa.GetComponent<AwaGenerator>().StartAwa();
        }
    }
    /// <summary>
    /// Clears the flag first, so Update can start a new generator the next time the title is
    /// active.
    /// </summary>
    void EndAwa() {
        isAwaProcessing = false;
        if(transform.FindChild("AwaGenerator")) {
            Destroy(transform.FindChild("AwaGenerator").gameObject);
        }
    }
    /// <summary>
    /// References are fetched here as well, because this can be called before StartTitle has cached
    /// them.
    /// </summary>
    public void CheckGift() {
        if(!scrMain) scrMain = transform.root.GetComponent<main>();
        if(!scrAdForYou) scrAdForYou = transform.root.FindChild("UICameraPos/AdStirForYou").GetComponent<GMAdStir>();
        if(!scrForYou) scrForYou = transform.FindChild("ForYou").GetComponent<ForYou>();
        if(scrMain.GiftStock <= 0) {
            // gift was gotted all!
            SetupGiftByTapAd();
        } else {
            CheckGiftByInstallApp();
        }
    }
    /// <summary>
    /// Once the gift stock is used up, the gift icons and colliders are turned off and the icon ad
    /// takes their place.
    /// </summary>
    void SetupGiftByTapAd() {
        ForYou scrFY = transform.FindChild("ForYou").GetComponent<ForYou>();
        scrFY.DeleteGiftIcon();
        DrawGiftStock();
        scrFY.SetGiftCollider(false);
        // ad stir 
        scrAdForYou.ShowIcon();
    }
    /// <summary>
    /// Compares the installed package count with the count saved when the slot was armed.
    /// </summary>
    void CheckGiftByInstallApp() {
        scrAdForYou.HideIcon();
        StartCoroutine(scrForYou.DisplayGiftItem());
        int apps = transform.root.FindChild("System").GetComponent<InstallApp>().InstalledPackage();
        // check in installed time
        bool isSpecialGift = false;
        // OK! we can give gift ^-^
        if(scrMain.GiftSlotNum != -1) {
            // One tick is 100 ns, so 60 * 30 * 1000 * 10000 = 18,000,000,000 ticks is 30 minutes
            // after InstallCheckTime. A gift needs an armed slot (not -1), a check within that
            // window and more apps than were recorded.
            if(System.DateTime.Now.Ticks < (scrMain.InstallCheckTime + 60 * 30 * 1000 * 10000L) && apps > scrMain.InstalledApps) {
                isSpecialGift = true;
            }
        }
        if(isSpecialGift) {
            // The coroutine runs up to its first yield at once, so it reads GiftSlotNum before the
            // next line sets it to -1.
            StartCoroutine(GiftItem());
            // clear limit time
            scrMain.GiftSlotNum = -1;
            scrMain.InstalledApps = apps;
            // The thresholds 9, 5 and 0 unlock achievements 420, 421 and 422; more than one can
            // unlock at once when stock is already low.
            scrMain.GiftStock--;
            // achieve packge which installed
            if(scrMain.GiftStock <= 9)
                transform.root.FindChild("Menu/Achieve/AchieveList/420").GetComponent<AchiList>().Achieved();
            if(scrMain.GiftStock <= 5)
                transform.root.FindChild("Menu/Achieve/AchieveList/421").GetComponent<AchiList>().Achieved();
            if(scrMain.GiftStock <= 0)
                transform.root.FindChild("Menu/Achieve/AchieveList/422").GetComponent<AchiList>().Achieved();
            // last gift
            if(scrMain.GiftStock <= 0) {
                SetupGiftByTapAd();
            }
        }
        DrawGiftStock();
    }
    /// <summary>
    /// Looks up the support item "ITEM/170" followed by the slot number, so slot 2 gives "1702". If
    /// the item is missing, nothing is granted and the panel does not appear.
    /// </summary>
    IEnumerator GiftItem() {
        Debug.Log("Give gift slot : 170+" + scrMain.GiftSlotNum);
        if(!transform.root.FindChild("ITEM/170" + scrMain.GiftSlotNum)) {
            yield break;
        }
        Transform gift = transform.root.FindChild("ITEM/170" + scrMain.GiftSlotNum);
        gift.GetComponent<SupportItem>().SuccessPurchase();
        // Set before the fade, so Update ignores taps from here until the panel is dismissed.
        processingGiftInfo = true;
        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f, 1f, 0.8f, 0.6f), 0.5f, FADE_TYPE.FOREGROUND);
        yield return new WaitForSeconds(0.5f);
        GameObject info = (GameObject)Instantiate(Resources.Load("Menu/GiftInfo"));
        Vector3 pos = info.transform.localPosition;
        info.transform.parent = transform.root.FindChild("UICameraPos");
        info.transform.localPosition = pos;
        GameObject icn = (GameObject)Instantiate(gift.transform.FindChild("Icon").gameObject);
        icn.transform.parent = info.transform.FindChild("Icon");
        if(scrMain.Japanese) {
            info.transform.FindChild("Message").GetComponent<TextMesh>().text = gift.transform.FindChild("Name/JP0").GetComponent<TextMesh>().text;
        } else {
            info.transform.FindChild("Message").GetComponent<TextMesh>().text = gift.transform.FindChild("Name/EN0").GetComponent<TextMesh>().text;
        }
        icn.transform.localPosition = Vector3.zero;
        transform.root.GetComponent<resource>().SetParticleTexture(info.transform.FindChild("particle").gameObject, 10);
        // Any tap closes the panel; it waits a frame at a time until one arrives.
        while(true) {
            if(input.isTap) break;
            yield return null;
        }
        Destroy(info);
        processingGiftInfo = false;
        Color tmpC = BGColor[Random.Range(1, BGColor.Length)];
        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(tmpC, 0.5f, FADE_TYPE.MENU_BG);
        transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().backgroundColor = tmpC;
    }
    /// <summary>
    /// Each package grants its achievement only once; ReserveSave is set only when a new
    /// achievement was unlocked by this call.
    /// </summary>
    public void CheckProduct() {
        // check installed packages
        InstallApp scrApp = transform.root.FindChild("System").GetComponent<InstallApp>();
        bool isGetted = false;
        if(scrApp.CheckInstalledPackage("com.BravaFen.MineSweeper")) {
            AchiList acv = transform.root.FindChild("Menu/Achieve/AchieveList/410").GetComponent<AchiList>();
            if(!acv.isAchieve) {
                acv.Achieved();
                isGetted = true;
            }
        }
        if(scrApp.CheckInstalledPackage("com.BravaFen.growShooter")) {
            AchiList acv = transform.root.FindChild("Menu/Achieve/AchieveList/411").GetComponent<AchiList>();
            if(!acv.isAchieve) {
                acv.Achieved();
                isGetted = true;
            }
        }
        if(isGetted) main.ReserveSave = true;
    }
    /// <summary>
    /// Ten stock markers, ForYou/0 to ForYou/9; with GiftStock 3 only markers 0, 1 and 2 are shown.
    /// </summary>
    void DrawGiftStock() {
        for(int i = 0; i < 10; i++) {
            if(scrMain.GiftStock > i)
                transform.FindChild("ForYou/" + i).gameObject.SetActive(true);
            else
                transform.FindChild("ForYou/" + i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the title's parent and hides the game and puzzle views. It passes the tray, level,
    /// coin and candy names to SetActiveInChildren for the UI root, then shows the separate ad
    /// icon.
    /// </summary>
    public void SetupMenu() {
        Utility util = transform.root.GetComponent<Utility>();
        transform.parent.gameObject.SetActive(true);
        transform.root.FindChild("Game").gameObject.SetActive(false);
        transform.root.FindChild("PuzzleCameraPos").gameObject.SetActive(false);
        util.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI"),
                                 new string[] { "Tray", "Level", "Coin", "Candy" });
        transform.root.FindChild("UICameraPos/AdStir").GetComponent<GMAdStir>().ShowIcon();
    }
}
