/*
 * Switches the player between ground play and flying play on a key press, when the static allowed
 * flag permits it. Start spawns a rider from the prefab matching the selected character and wraps
 * it in a Rider with its input disabled. Flying mode entombs the player through the crypt,
 * hard-cuts to the flying camera and enables the rider with the player's health. It also spawns
 * one chimera per spawn point and starts levelPhaseToStart if that phase is neither running nor
 * completed. Ground mode releases the player, cuts to the game camera, disables the rider and
 * destroys the spawned chimera.
 */
using UnityEngine;
using System.Collections.Generic;

public class TogglePegasusMode : MonoBehaviour 
{
    public enum GamePlayMode { groundMode, pegaMode};

    public KeyCode toggleButton;

    public CameraScript pegaCam;

    public CameraScript gameCam;

    public CharacterCrypt crypt;

    public GameObject chimera;

    public LevelPhase levelPhaseToStart;

    [HideInInspector]
    Rider rider;

    /// <summary>
    /// Defaults to groundMode, the first enum value, so the first toggle goes to flying mode.
    /// </summary>
    GamePlayMode gamePlayMode;

    private CameraControl _camControl;
    private CameraControl camControl
    {
        get
        {
            if (_camControl == null)
            {
                _camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
            }
            return _camControl;
        }
    }

    private GameObject _riderPrefab;
    public GameObject riderPrefab
    {
        get
        {
            if (_riderPrefab == null)
            {
                // Uses the first prefab link that CharacterSelection.PrefabFinder accepts, and
                // caches its prefab.
                _riderPrefab = prefabs.Find(CharacterSelection.PrefabFinder).prefab;
            }            
            return _riderPrefab;
        }
    }

    public List<CharacterPrefabLink> prefabs = new List<CharacterPrefabLink>();

    public Transform[] chimeraSpawnpoints = new Transform[0];

    private List<GameObject> activeChimera = new List<GameObject>();

    /// <summary>
    /// Static, so it is shared by all instances and keeps its value until AllowPegaToggle or
    /// DisallowPegaToggle changes it.
    /// </summary>
    private static bool allowed = true;

    public static void AllowPegaToggle()
    {
        allowed = true;
    }

    public static void DisallowPegaToggle()
    {
        allowed = false;
    }

    public GamePlayMode GetMode()
    {
        Debug.Log(gamePlayMode);
        return gamePlayMode;
    }

	void Start () 
    {
       GameObject go = (GameObject)Instantiate(riderPrefab);
       rider = new Rider(go);
       rider.Deactivate();
	}
	
	void Update () 
    {
        if (Input.GetKeyDown(toggleButton) && allowed) TogglePegaMode();
	}

    void TogglePegaMode()
    {
        switch(gamePlayMode)
        {
            case GamePlayMode.groundMode:
                SwitchToPegaMode();
                break;
            case GamePlayMode.pegaMode:
                SwitchToGroundMode();
                break;
        }
    }

    public void DoSwithToGround()
    {
        SwitchToGroundMode();
    }

    void SwitchToGroundMode()
    {
        crypt.ReleasePlayer();
        camControl.HardCut(gameCam);
        gamePlayMode = GamePlayMode.groundMode;
        rider.Deactivate();
        RemoveChimera();
    }

    public void DoSwithToPega()
    {
        SwitchToPegaMode();
    }

    void SwitchToPegaMode()
    {
        rider.SetClothState(false);
        crypt.EntombPlayer();
        camControl.HardCut(pegaCam);
        gamePlayMode = GamePlayMode.pegaMode;
        rider.Activate();
        SpawnChimera();
        Transform player = GameObject.FindGameObjectWithTag("PlayerCharacter").transform;
        CharacterStatus status = player.GetComponentInChildren<CharacterStatus>();
        rider.SetHealth(status.health);
        rider.SetClothState(true);
        // This check keeps repeated toggles from restarting a phase that is running or already
        // done.
        if (!(levelPhaseToStart.running || levelPhaseToStart.completed)) levelPhaseToStart.ActivatePhase(this);
    }

    void SpawnChimera()
    {
        foreach (Transform t in chimeraSpawnpoints)
        {
            // Each chimera gets a random yaw between 0 and 360 degrees.
            activeChimera.Add((GameObject)Instantiate(chimera, t.position, Quaternion.Euler(Vector3.up * Random.value * 360f)));         
        } 
    }

    void RemoveChimera()
    {
        for (int i = 0; i < activeChimera.Count; i++)
        {
            Destroy(activeChimera[i]);
        }
        // Cleared after the objects are destroyed, so the next spawn starts from an empty list.
        activeChimera.Clear();
    }
}

/// <summary>
/// Holds components of the spawned rider and toggles its input; active records the last state set,
/// so Activate and Deactivate skip repeated calls.
/// </summary>
class Rider
{

    public Transform root { get; private set; }

    Cloth[] cloths;

    CharacterStatus status;

    Follower follower;

    CharacterInput input;

    public bool active { get; private set; }

    public Rider(GameObject rider)
    {
        root = rider.transform;
        cloths = rider.GetComponentsInChildren<Cloth>();
        status = rider.GetComponentInChildren<CharacterStatus>();
        input = rider.GetComponentInChildren<CharacterInput>();
        // Starts from the game object's active flag as read when the Rider is constructed.
        active = rider.active;
    }

    public void Activate()
    {
        if (!active) SetState(true);
    }

    public void Deactivate()
    {
        if (active) SetState(false);
    }

    void SetState(bool state)
    {
        if (state) 
            input.EnableInput();
        else 
            input.DisableInput();
        active = state;
    }

    public void SetHealth(float health)
    {
        status.health = health;
    }

    /// <summary>
    /// Cloth is turned off while the root moves and back on afterwards, so the move happens with
    /// cloth simulation disabled.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        SetClothState(false);
        root.position = pos;
        SetClothState(true);
    }

    public void SetClothState(bool state)
    {
        foreach (Cloth cloth in cloths)
        {
            cloth.enabled = state;
        }
    }
}
