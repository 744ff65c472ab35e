using UnityEngine;

public class CharacterCrypt : MonoBehaviour {
    public Transform playerPosition;
    /// <summary>
    /// This transform's position will be taken from the player.
    /// </summary>
    private Transform _playerTrans;
    public Transform playerTrans {
        get {
            if (_playerTrans == null) {
                _playerTrans = GameObject.FindWithTag("PlayerCharacter").transform;
            }
            return _playerTrans;
        }
    }
    
    /// <summary>
    /// This is a script of the player that will be disabled
    /// when the player gets entombed.
    /// </summary>
    private CharacterCombatInput _combatInput;
    public CharacterCombatInput combatInput {
        get {
            if (_combatInput == null) {
                _combatInput = playerTrans.GetComponentInChildren<CharacterCombatInput>();
            }
            return _combatInput;
        }
    }
    
    /// <summary>
    /// This transform is where the pegasus will await when the player is entombed.
    /// </summary>
    private Transform _pegaTrans;
    public Transform pegaTrans {
        get {
            if (_pegaTrans == null) {
                _pegaTrans = GameObject.FindWithTag("Pegasus").transform;
            }
            return _pegaTrans;
        }
    }

    // store previous positions for switching back and forth
    private Vector3 previousPlayerPosition;
    private Vector3 previousPegaPosition;

    private void Start() {
        // The pegasus starts at the crypt spot, where the player is placed when entombed; its
        // place in the scene is where the first entomb sends it.
        previousPegaPosition = pegaTrans.position;
        pegaTrans.position = playerPosition.position;
    }

    public void EntombPlayer() {
        previousPlayerPosition = playerTrans.position;
        
        playerTrans.position = playerPosition.position;
        // Player combat input stays disabled until ReleasePlayer.
        combatInput.enabled = false;
        
        // put the pegasus away
        pegaTrans.position = previousPegaPosition;
    }

    public void ReleasePlayer() {
        SetClothState(playerTrans.gameObject, false);
        // Cloth is turned off around the move so it is not dragged across the teleport; the player
        // lands one unit above where it stood to clear the ground.
        playerTrans.position = previousPlayerPosition + Vector3.up;
        combatInput.enabled = true;
        SetClothState(playerTrans.gameObject, true);
        // Stores where the pegasus waited so the next entomb sends it back there.
        previousPegaPosition = pegaTrans.position;
        pegaTrans.position = playerPosition.position;
    }

    private void SetClothState(GameObject go, bool state) {
        Cloth[] cloths = go.GetComponentsInChildren<Cloth>();
        foreach (Cloth cloth in cloths) {
            cloth.enabled = state;
        }
    }
}
