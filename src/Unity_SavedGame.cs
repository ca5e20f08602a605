/*
 * Keeps a player's coin total in a Google Play Games cloud save alongside two PlayerPrefs floats.
 * A successful sign-in in Timer_Start leads to SaveToCloud, which opens the autosave file.
 * SavedGameOpened stores the file and its status, then reads the bytes into SavedGameLoaded and
 * Get_DATA. Get_DATA unpacks a six-byte record (version, marker 'A', float coins), raises local
 * coins when the cloud holds more, and then commits any buffered total through Saved_GameInCloud.
 * A purchase raises the local total, stores it as a pending buffer and reopens the file, so the
 * commit follows a fresh load; SavedGameWritten then clears the buffer to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using Assets.Scripts.All_Scripts;
using Assets.All_Scripts;
using Assets.All_Scripts.scenes;

public class Unity_SavedGame : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static Unity_SavedGame Instance;

    /// <summary>
    /// Cloud file name used by every automatic open, both after sign-in and after a purchase.
    /// </summary>
    private string mAutoSaveName = "AutosavedTheArchers2";  // Название СОХРАНЕНИЯ

    private bool first_buildMetadata = true;

    SavedGameMetadataUpdate updatedMetadata;

    /// <summary>
    /// Set only when a save file opens successfully, not when sign-in succeeds; it gates a repeat
    /// sign-in and the commit in Start_BuffCoinsPlayerPref.
    /// </summary>
    bool _is_Authenticate = false;
    /// <summary>
    /// Raised by Buy_CoinsPlayerPref and lowered once the following load succeeds.
    /// </summary>
    bool is_buy = false;

    /// <summary>
    /// Written as byte 0 of every record; a loaded record with any other value in byte 0 is
    /// ignored.
    /// </summary>
    private byte SaveGame_protocolVersion = 1; // Версия сохранения нашего пакета в Облако
    private byte local_SaveGame_protocolVersion;  // Версия полученного пакета из Облака
    /// <summary>
    /// 1 version byte + 1 marker byte + 4 bytes of float coins = 6; Get_DATA rejects records of any
    /// other length.
    /// </summary>
    private int length_save = 6; // Длинна буфера "marker+version+coins" 

    /// <summary>
    /// PlayerPrefs key for the coin total last agreed with the cloud; it only grows, through
    /// purchases or a larger cloud value.
    /// </summary>
    private string _Local_CountSavedCoins = "local_savedCoins"; // Локальный буфер для монет того что в сохранении
    /// <summary>
    /// PlayerPrefs key for a total waiting to be committed; a value above 0 means a write is still
    /// owed, and it survives restarts so a later successful load can send it.
    /// </summary>
    private string _BuffLocal_CountSavedCoins = "bufLocal_savedCoins"; // Локальный буфер для ЮНИЧИТА куда пишем во время покупки

    float _sum_forWrite = 0.0f; // Уст. во время покупки 

    /// <summary>
    /// Both are set by SavedGameOpened and needed by Saved_GameInCloud, so no commit can happen
    /// before a file has been opened.
    /// </summary>
    SavedGameRequestStatus _status;
    ISavedGameMetadata _game;

    public bool _is_AuthenticateLogin {get {return _is_Authenticate; } }

    private void Awake()
    {
        // Singltone
        if (Instance)
        {
            // Awake still goes on to Initialization_CoinsPlayerPrf for this copy, which only
            // writes the key if it is missing.
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }

        Initialization_CoinsPlayerPrf();

        
    }

    void Start () {
        Timer_Start();
    }


    //----------------- AUTORIZATED ----------------------------------------
    //
    // Для Login в Google, якобы дает облачность, то есть после перезахода из Облака показывает это окно авторизации так, но вставляет ровно столько и буферизует наши завоевания
    //

    public  void Timer_Start() {

            // _is_Authenticate turns true only after a file opens, so a failed open lets a later
            // call try sign-in again.
            if (!_is_Authenticate) // Только 1 авторизация за сеанс может быть 
            {
            // The platform is configured with saved games and activated only when the shared scene
            // status says no user is signed in yet; the casts in SaveToCloud need Play Games to be
            // the active platform.
            if (!Status_Scene.Inst.Status_localUser_authenticated)
            {
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
                PlayGamesPlatform.InitializeInstance(config);
                PlayGamesPlatform.Activate();
                Debug.Log(" ---------- Enter (timer start logining) ---------");

            }
            else Debug.Log(" ---------- Exit (timer start logining) ---------");

                Social.localUser.Authenticate((bool success) =>
                {

                    if (success)
                    {
                        Debug.Log("< -------------- We Auteriset  SAVED GAME services ----------------- >");
                        Status_Scene.Inst.Status_localUser_authenticated = true;
                        // Starts the chain open, read, merge from cloud, commit of any pending
                        // buffer.
                        SaveToCloud(mAutoSaveName);   //Save a file to auto filename
                    }
                    else
                    {

                        Debug.Log("< -------------- NO auterised SAVED GAME services ----------------- >");

                    }



                    return;
                });

            } // if (!_is_Autherise)
        }
    //


    //----------------- Отправка данных в Облако SAVE ------------------------------------------!

    void SaveToCloud(string filename)
    {
        // The cast of Social.Active throws when Play Games is not the active platform; the catch
        // only logs, so the chain just stops.
        try
        {
            // A null name shows the picker (up to 4 saves, create and delete allowed) and
            // continues in SavedGameSelected; a name opens directly, keeping the conflicting
            // version with the longest played time.
            if (filename == null) //Если null то запрашиваем имя
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress", 4, true, true, SavedGameSelected);
                
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
            }

        }
        catch (Exception e)
        {
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА   ( SaveToCloud ) >>>>>>>>>>" + e.ToString());
        }
    }


    //==============================================================

    public void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {

            string filename = game.Filename;
            Debug.Log("opening saved game:  " + game);
            // A new slot from the picker has no name, so a time-based one is built from "save"
            // plus the DateTime binary value.
            if (filename == null || filename.Length == 0)// Похоже кода у нас первый запрос на сохраннение поэтому filename  = null или длинна 0  мы придумываем имя!
                filename = "save" + DateTime.Now.ToBinary();


            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);

        }
        else
        {
            Debug.LogWarning(" < ------------------- Error selecting save game: " + status + " ---------------------->");
        }
    }

    //==============================================================

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {

            // These keep the last successfully opened file for the later commit in
            // Saved_GameInCloud.
            _status = SavedGameRequestStatus.Success;
            _game = game;
            _is_Authenticate = true;

            ( (PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
        }
        else
        {
            Debug.LogWarning("< ------ Error opening game: " + status + " -------- >");
        }
    }
    //==============================================================

    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);

            // Get_DATA merges the cloud value into local coins first, then commits the pending
            // purchase (the buffered total) once.
            Get_DATA(data);

            if (is_buy)
            {
                is_buy = false;
            }
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);
        }
    }
    //==============================================================


    public void Saved_GameInCloud(float count_coins)  // МЕТОД СОХРАНЕНИЯ ИГРЫ
    {
        // _status is only ever set to Success, by SavedGameOpened, so this check fails until a
        // file has been opened in this session.
        if (_status == SavedGameRequestStatus.Success) // Для того чтобы сохранить игру надо быть авторизированым в Google
        {

            first_buildMetadata = false;


            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

            // Played time is given as TimeSpan.MinValue and the description carries the current
            // local time.
            SavedGameMetadataUpdate.Builder builderWithUpdate = builder
                      .WithUpdatedPlayedTime(TimeSpan.MinValue)
                      .WithUpdatedDescription("Saved Game at " + DateTime.Now);

              // The commit writes the six-byte record from Send_DATA over the opened file and
              // reports to SavedGameWritten.
              updatedMetadata = builderWithUpdate.Build();// строим все в кучу

            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, updatedMetadata , Send_DATA(count_coins), SavedGameWritten);
        
        }
        else Debug.Log("< ----- Erorr Saved_GAmeInCloud ------>");
    }

    public void SavedGameWritten(SavedGameRequestStatus status,  ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success) // УДАЧНО СОХРАНИЛИ ДАННЫЕ
        {
            Debug.Log("Game " + game.Description + " written");

            // Clearing the buffer marks the pending total as sent, so Start_BuffCoinsPlayerPref
            // will not commit it again after the next load.
            Set_BuffCoinsPlayerPref(0.0f);

        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
        }
    }




  
    void DeleteGameData(string filename)
    {
    }

    /// <summary>
    /// Shaped as an open callback: on a successful open it deletes that file through the Play Games
    /// saved-game client.
    /// </summary>
    public void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.Delete(game);
            Debug.Log("< -------------- Opened File Save data is Deleted ---------------->");
        }
        else
        {
            Debug.Log("< -------------- Opened File Save data --NO -- Deleted ---------------->");
        }
    }

    //----------------- Служебные функции SAVE ------------------------------------------!

    private byte[] Send_DATA(float count_coins = 77444) // Пакевание данных в Облако
    {
        // СОЗДАЕМ МАССИВ ДЛЯ ОТПРАВКИ В ОБЛАКО КОИНОВ
        List<byte> byteList = new List<byte>(length_save); // Список буфферов ()

        // пакуем наши данные в список байтов
        byteList.Add(SaveGame_protocolVersion); // 0 версия байт
        // Layout is byte 0 version, byte 1 marker 'A', bytes 2 to 5 the float from BitConverter in
        // the platform byte order, which Get_DATA reads back with ToSingle at offset 2.
        byteList.Add((byte)'A');  // 1 Метка
        byteList.AddRange(BitConverter.GetBytes(count_coins)); // монеты COINS  4 байта

        return byteList.ToArray();
    }

    private void Get_DATA(byte[] data)
    {
        char idLevel = '\0';

        // An empty array makes the index throw; the catch leaves idLevel at '\0', so the check
        // below fails and nothing is merged.
        try
        {
            local_SaveGame_protocolVersion = data[0];
            idLevel = (char)data[1];
        }
        catch (Exception)
        {
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Start ) ");
            if (data.Length == 0)
            {
                Debug.Log("< ------------------- Saved data = null --------------------- >");

            }
        }

        // All three must hold, marker 'A', exactly 6 bytes and the same version; otherwise the
        // cloud value is ignored.
        if (idLevel == 'A' && data.Length == length_save && local_SaveGame_protocolVersion == SaveGame_protocolVersion)
        {


            try
            {
                float _COINS = BitConverter.ToSingle(data, 2);

                Debug.Log("<<<<<<<<<<<<<< МЫ получили данные о сохраненной игре  >>>>>>>>>>>>>>>" + _COINS);

                // Bouth_ADS on the purchase singleton is called before the merge whenever a valid
                // record is read.
                Unity_PurchaiseIAP.Instance.Bouth_ADS();

                GetValueFromCloud_CoinsPlayerPref(_COINS);

            }
            catch (Exception e)
            {

                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( 'A' ) " + e.ToString() + " >>>>>>>>>>>>>>>");
            }
        }
        else
        {
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( 'A' )  Нету совпадения в IF" + " >>>>>>>>>>>>>>>");

        }


        // Runs whether or not the record was valid, so a buffered purchase total is still
        // committed after an empty or foreign save.
        Start_BuffCoinsPlayerPref();

    }
    //----------------- COINS SAVE ------------------------------------------!
    void Initialization_CoinsPlayerPrf()
    {
        if (!PlayerPrefs.HasKey(_Local_CountSavedCoins))
        {
            PlayerPrefs.SetFloat(_Local_CountSavedCoins, 0.0f);
        }
    }

    void GetValueFromCloud_CoinsPlayerPref(float val)
    {
        float old = PlayerPrefs.GetFloat(_Local_CountSavedCoins);

        // With 50 stored locally and 120 in the cloud, the stored total becomes 120 and
        // money_count gains 70; a cloud 120 against a local 150 changes nothing, and a fractional
        // delta is truncated by the int cast.
        if (old < val) // там меньше сохранено чем записано в буфере LocalPlayer
        {
            float delta_Coins = val - old;

            PlayerPrefs.SetFloat(_Local_CountSavedCoins, val);
            PlayerInventory.money_count += (int)delta_Coins;

            Debug.Log("-------------- SAVED  in THE Cloud --------------");

            My_GoogleAnalytics.Instance.Return_CoinsOnCloud();
        }
    }

    public void Buy_CoinsPlayerPref(float buy_val = 1.0f)
    {
        // With 120 stored and buy_val 30, the stored total and the buffer both become 150 and
        // money_count gains 30 at once; the reopened file then loads, the cloud 120 is lower so
        // nothing merges, and the buffered 150 is committed.
        float val = buy_val + PlayerPrefs.GetFloat(_Local_CountSavedCoins);
        PlayerPrefs.SetFloat(_Local_CountSavedCoins, val);

        Set_BuffCoinsPlayerPref(val);

        _sum_forWrite = val;// Локальный буфер для записи в облако!

        is_buy = true;

        // Reopening the file is what leads to the commit; if the open fails, the buffer stays in
        // PlayerPrefs for a later load.
        SaveToCloud(mAutoSaveName);

        PlayerInventory.money_count += (int)buy_val;
    }

    void Start_BuffCoinsPlayerPref()
    {
        // A missing key is created at 0 so later reads have a value; an existing one is committed
        // only when above 0 and a file has been opened.
        if (PlayerPrefs.HasKey(_BuffLocal_CountSavedCoins))
        {
            float BuffLard_Coins = PlayerPrefs.GetFloat(_BuffLocal_CountSavedCoins);

            if (BuffLard_Coins > 0.0f && _is_Authenticate)
            {
                Saved_GameInCloud(BuffLard_Coins);
            }
        }
        else Set_BuffCoinsPlayerPref(0.0f);
    }

    public void Set_BuffCoinsPlayerPref(float buffVal)
    {
        PlayerPrefs.SetFloat(_BuffLocal_CountSavedCoins, buffVal); ;
    }

}
