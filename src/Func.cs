/*
 * Keeps a match on a 3x3 board of X/O cells alive across scene loads and writes it to disk with
 * BinaryFormatter. A single persistent SaveGame stores the local match (CurrentMatchData) in one
 * file and the networked match (MultiplayerMatchData) in another. Board cells come from a
 * GameBoard and mode flags from a GameUI, both found by object name, so those objects must exist
 * when saving. Networked bytes, read by GetMatchData or arriving from the other device, pass
 * through LoadMatchData, where MatchDataBinder limits the types that can be rebuilt before GameUI
 * restores and starts the game. LineTween separately drives a sprite's fill amount.
 */
using System;
using UnityEngine;

/// <summary>
/// While initialized, each frame moves fill toward target by at most maxDelta. Past 0.9 it snaps
/// fill to 1 and clears initialized. While uninitialized it resets fill to 0 without touching the
/// sprite, so each new run starts from 0. With target 1 and maxDelta 0.25, fill goes 0.25, 0.5,
/// 0.75, then 1.0, which snaps and stops.
/// </summary>
public class LineTween : UnityEngine.MonoBehaviour
{
    public float target;
    public float maxDelta;
    public UISprite targetSprite;
    public bool initialized;
    private float fill;

    private void Update()
    {
        if (!this.initialized)
        {
            this.fill = 0;
            return;
        }
        // The step is per frame, not scaled by deltaTime, so the fill speed follows the frame
        // rate. If target is 0.9 or less, the snap never fires and initialized stays true.
        this.fill = Mathf.MoveTowards(this.fill, this.target, this.maxDelta);
        if (this.fill > 0.9f)
        {
            this.fill = 1;
            this.initialized = false;
        }
        this.targetSprite.fillAmount = this.fill;
    }
}

class SaveGame : MonoBehaviour
{
    public static SaveGame Instance;
    public GameDataType gameDataType;
    public enum GameDataType
    {
        none,
        Old,
        Fresh
    }
    public bool IsMatchRestarted;
    
     public MultiplayerMatchData multiplayerMatchData;
    public byte[] byteArray;
    
    public CurrentMatchData currentMatchData;

    /// <summary>
    /// The first instance survives scene loads and creates empty data objects; any later instance
    /// destroys its own GameObject. The iPhone variable is set before any save or load here runs,
    /// switching Mono's serializer to its reflection-based mode.
    /// </summary>
    void Awake()
    {
        gameDataType = GameDataType.Fresh;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            currentMatchData = new CurrentMatchData();
            multiplayerMatchData = new MultiplayerMatchData();

        }
        else
        {
            if (Instance != null)
                Destroy(gameObject);

        }
    }

    public void DeletePreviousGame()
    {
            System.IO.File.Delete(Application.persistentDataPath + "/SavedGame.gd");
    }

    /// <summary>
    /// FileMode.Create overwrites any earlier save. The cell array is freshly allocated as 3x3 and
    /// then filled by GetBoard.
    /// </summary>
    public void SaveCurrentGame()
    {
        GameBoard matchBoardScript = GameObject.Find("GameModel").GetComponent<GameBoard>();
        GameUI matchUIScript = GameObject.Find("UI Root (2D)").GetComponent<GameUI>();
        currentMatchData.onePlayer = matchUIScript.IsOnePlayerMode;
        currentMatchData.states = new cellStates[3, 3];
        matchBoardScript.GetBoard(ref currentMatchData.states);

        System.IO.FileStream file = new System.IO.FileStream(Application.persistentDataPath + "/SavedGame.gd", System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        bf.Serialize(file, currentMatchData);
        file.Close();
    }

    /// <summary>
    /// When no file exists it returns false and leaves currentMatchData as it was. Unlike
    /// LoadMatchData, no binder is set here.
    /// </summary>
    public bool LoadPreviousGame()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/SavedGame.gd"))
        {
            using (System.IO.FileStream file = new System.IO.FileStream(Application.persistentDataPath + "/SavedGame.gd", System.IO.FileMode.Open))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                currentMatchData = (CurrentMatchData)bf.Deserialize(file);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The bytes are also cached in byteArray. It returns null when nothing has been saved yet.
    /// </summary>
    public byte[] GetMatchData()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/SaveData.gdpi"))
        {
            byteArray = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/SaveData.gdpi");
            return byteArray;
        }
        else
        {
            return null;
        }
    }

    public void SaveMatchData()
    {
        GameBoard matchBoardScript = GameObject.Find("GameModel").GetComponent<GameBoard>();
        multiplayerMatchData.states = new cellStates[3, 3];
        matchBoardScript.GetBoard(ref multiplayerMatchData.states);

        System.IO.FileStream file = new System.IO.FileStream(Application.persistentDataPath + "/SaveData.gdpi", System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        bf.Serialize(file, multiplayerMatchData);
        file.Close();

    }

    /// <summary>
    /// Setting IsMatchRestarted makes later LoadMatchData calls ignore incoming bytes and start a
    /// fresh match. The file is then rewritten holding a blank match plus the current board, so it
    /// exists again afterwards.
    /// </summary>
    public void DeleteMatchData()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/SaveData.gdpi"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/SaveData.gdpi");
        }
        IsMatchRestarted = true;
        multiplayerMatchData = new MultiplayerMatchData();
        SaveMatchData();
    }

    /// <summary>
    /// Bytes are deserialized only when non-empty and no restart is pending; the result marks the
    /// game Old, otherwise Fresh. A type rejected by the binder throws SerializationException
    /// before any UI flag is set. On success, the UI flags and the two UI calls always run.
    /// </summary>
    public  void LoadMatchData(byte[] LoadData)
    {
        GameUI matchUIScript = GameObject.Find("UI Root (2D)").GetComponent<GameUI>();

        // If first time loaded save file does not exists
        if (LoadData != null && LoadData.Length > 0 && !IsMatchRestarted)
        {
            System.IO.MemoryStream file = new System.IO.MemoryStream(LoadData);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Binder = new MatchDataBinder();
            multiplayerMatchData = (MultiplayerMatchData)bf.Deserialize(file);
            gameDataType = GameDataType.Old;
        }
        else
        {
            gameDataType = GameDataType.Fresh;
        }
        matchUIScript.IsGameOver = false;
        matchUIScript.IsGameModeNetworkPlay = true;

        matchUIScript.LoadSavedNetworkGame();
        matchUIScript.NetworkPlayerUIStartButtonClick();
    }

    public void OnApplicationPause(bool IsPaused)
    {
    }

     /// <summary>
     /// Quitting persists the networked match, which needs the "GameModel" object to still be
     /// found.
     /// </summary>
     void OnApplicationQuit()
    {
        SaveMatchData();
    }

    /// <summary>
    /// Logs every field of the networked match. The states array must already be allocated.
    /// </summary>
    void DebugClassData()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                print("states :" + multiplayerMatchData.states[i, j]);
            }
        }
        print("playerChoice :" + multiplayerMatchData.playerChoice);
        print("colorType :" + multiplayerMatchData.colorType);
        print("player1Name :" + multiplayerMatchData.player1Name);
        print("player2Name :" + multiplayerMatchData.player2Name);
        print("player1Wins :" + multiplayerMatchData.player1Wins);
        print("player2Wins :" + multiplayerMatchData.player2Wins);
        print("toggleTurn :" + multiplayerMatchData.toggleTurn);
        print("gamestate :" + multiplayerMatchData.gamestate);
    }
}

// Match data comes from the other player's device: it may name only the types that MultiplayerMatchData holds.
sealed class MatchDataBinder : System.Runtime.Serialization.SerializationBinder
{
    /// <summary>
    /// Both the type's full name and its assembly's full name must match exactly. Anything else
    /// throws, which stops deserialization.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type type in new Type[] { typeof(MultiplayerMatchData), typeof(gameStates), typeof(cellStates) })
        {
            if (type.FullName == typeName && type.Assembly.FullName == assemblyName)
            {
                return type;
            }
        }
        throw new System.Runtime.Serialization.SerializationException("Match data holds an unexpected type: " + typeName);
    }
}

/// <summary>
/// BinaryFormatter records these fields by name. Renaming or retyping one changes how files saved
/// earlier, and bytes from the other device, are read back.
/// </summary>
[Serializable]
public class MultiplayerMatchData
{
    public int playerChoice;
    public int colorType;
    public string player1Name;
    public string player2Name;
    public int player1Wins;
    public int player2Wins;
    public bool toggleTurn;
    public gameStates gamestate;
    /// <summary>
    /// This is null in a newly constructed instance until a save method allocates it as 3x3.
    /// </summary>
    public cellStates[,] states;
    public string OurPlayerGameID;
    public string OtherPlayerGameID;
}

[Serializable]
public class CurrentMatchData
{
    public string player1Name;
    public string player2Name;
    public int player1Wins;
    public int player2Wins;
    public int playerChoice;
    public int colorType;
    public int aiLevel;
    public bool toggleTurn;
    public gameStates gamestate;
    public cellStates[,] states;
    public bool onePlayer;

    /// <summary>
    /// Stats is serialized as part of CurrentMatchData.
    /// </summary>
    [Serializable]
    public struct Stats
    {
        //total counts
        public int totalGamesPlayed;
        public int totalGamesWin;
        public int totalGamesLoose;
        public int totalGamesDraw;

        //easy 
        public int easyGamesPlayed;
        public int easyGamesWin;
        public int easyGamesLoose;
        public int easyGamesDraw;

        //medium

        public int mediumGamesPlayed;
        public int mediumGamesWin;
        public int mediumGamesLoose;
        public int mediumGamesDraw;

        //hard
        public int hardGamesPlayed;
        public int hardGamesWin;
        public int hardGamesLoose;
        public int hardGamesDraw;

        public int gameWins;
        public int gameLoose;
        public int gameDraw;
    }
    public Stats stats;
}


/// <summary>
/// TwoPlayer is set to 4, skipping 3, so its value cannot be reached by counting on from Hard.
/// </summary>
public enum AIPlayLevels
{
    none = -1,
    Easy,
    Medium,
    Hard,
    TwoPlayer = 4

}

public struct Coords
{
    public int x, y;
};

public static class GameConstants
{
      public const string RATE_US_URL = "market://details?id=" + "com.example.tictactoe";
      public const string MORE_GAMES_URL = "market://search?q=pub:" + "Example+Studio";
}
/// <summary>
/// isEmpty is 0, so a newly allocated cellStates array starts with every cell empty.
/// </summary>
public enum cellStates
{
    isEmpty,
    isX,
    isO
}

/// <summary>
/// Both match data classes store this enum, and it is one of the types MatchDataBinder accepts.
/// </summary>
public enum gameStates
{
    Idling,
    PlayerX,
    PlayerO,
    VictoryAnimation,
    PlayerXO
};
