/*
 * Base class for level phases that are linked into a graph. Completing a phase starts each phase
 * in unlocks and stops each phase in deactivates, and failing starts each phase in
 * unlockOnFailure. Setting running to true clears completed and failed and calls OnActivate, while
 * setting it to false calls OnDeactivate. ActivatePhase waits until no cutscene is playing, then
 * runs the phase and triggers triggersOnStart; subclasses hook in through the virtual On methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class LevelPhase : MonoBehaviour
{
    private bool _completed;
    private bool _failed;

	public List<TriggeredEvent> triggersOnStart;

    public List<LevelPhase> unlocks;

    public List<LevelPhase> deactivates;

    public List<LevelPhase> unlockOnFailure;

    protected CameraControl _cameraControl;

    private CutsceneManager _cutsceneManager;
    /// <summary>
    /// Public, so a true value set in the inspector makes OnStart activate the phase one frame
    /// after Start.
    /// </summary>
    public bool _running;
    public bool completed
    {
        get { return _completed; }
        set 
        {
            // The change check means setting completed to true twice runs Complete only once;
            // setting it to false has no other effect.
            if (_completed != value)
            {
                _completed = value;
                if (_completed)
                {
                    Complete();
                }                
            }
        }
    }

    public bool failed
    {
        get { return _failed; }
        set 
        {
            if (_failed != value)
            {
                _failed = value;
                if (_failed)
                {
                    Fail();
                }
            }
        }
    }

    protected CameraControl cameraControl
    {
        get
        {
            return _cameraControl ?? (_cameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl"));
        }
    }

    protected CutsceneManager cutsceneManager
    {
        get
        {
            return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
        }
    }

    public bool running
    {
        get { return _running; }
        // Acts only on a change, so stopping a phase that is already stopped does not call
        // OnDeactivate again.
        private set 
        {
            if (_running != value)
            {
                _running = value;
                UpdateRunning();
            }
        }
    }

    private void UpdateRunning()
    {
        if (_running) 
        {
            // Clearing both flags here lets a reactivated phase complete or fail again.
            completed = false;
            failed = false;
            OnActivate();
        }
        else 
        { 
            OnDeactivate(); 
        }
    }

    public void ActivatePhase(MonoBehaviour activator)
    {
        StartCoroutine("WaitAndActivate");
    }

    protected IEnumerator WaitAndActivate()
    {
        // Waits on WaitForActivate, which subclasses may override, before the phase runs and its
        // start triggers fire.
        yield return StartCoroutine("WaitForActivate");

        running = true;
        foreach (TriggeredEvent evt in triggersOnStart)
		{
			evt.Trigger();
		}
    }

    protected virtual IEnumerator WaitForActivate()
    {
       while(cutsceneManager.inCutscene)
        {
            yield return null;
        }
    }

    private void Complete()
    {
        // Trace of completed = true: running becomes false and calls OnDeactivate, then
        // OnCompleted runs, then each unlocked phase gets ActivatePhase and each phase in
        // deactivates is stopped.
        running = false;
        OnCompleted();
        foreach (LevelPhase phase in unlocks)
        {
            phase.ActivatePhase(this);
        }

        foreach (LevelPhase phase in deactivates)
        {
            phase.running = false;
        }
    }

    private void Fail()
    {
        // Unlike unlocks, failure targets are set running directly, with no wait for cutscenes to
        // end.
        running = false;
        OnFailure();
        foreach (LevelPhase phase in unlockOnFailure)
        {
            phase.running = true;
        }
    }

    void Start()
    {
        StartCoroutine("OnStart");
    }

    private IEnumerator OnStart()
    {
        Initialize();
        yield return null;

        // Sets the fields directly instead of going through running, because _running is already
        // true and the setter would see no change.
        if (_running) 
        {
            completed = false;
            failed = false;
            OnActivate();
        }

        if (_completed) Complete();
    }

    /// <summary>
    /// Clears the state without calling OnDeactivate, since _running is written directly, then
    /// calls OnReset and runs the start sequence again.
    /// </summary>
    public void Reset()
    {
        completed = false;
        failed = false;
        _running = false;
        OnReset();
        StartCoroutine("OnStart");
    }

    public virtual void Initialize() { }

    public virtual void OnActivate() { }

    public virtual void OnDeactivate() { }

    public virtual void OnCompleted() { }

    public virtual void OnFailure() { }

    public virtual void OnReset() { }
}
