/*
 * Plays every particle system, legacy Animation, Animator and IControlableFX under this object as
 * one effect. Play activates the object, caches those components, starts each one and remembers an
 * optional pool manager. While the effect is playing, Update polls every frame. Once every cached
 * part reports finished, it clears IsPlaying, pushes the object back to the pool if the object is
 * registered there, and raises FinishedPlaying. Stop halts all parts and then runs the same
 * completion check at once.
 */
namespace DRARITEC.Unity {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using DRARITEC.Generic.Extensions;
  using DRARITEC.Unity.ObjectPool;

  public class PrefabFX : MonoBehaviour {
    /// <summary>
    /// An Animator state name; when it is empty, each Animator replays whatever state is current on
    /// layer 0.
    /// </summary>
    [SerializeField] private string _animatorState;
    [SerializeField] private bool _autostart;
    protected bool _isPlaying;

    /// <summary>
    /// FillLists fills each cache only while it is empty, so components added later are missed
    /// unless Play is called with rescan set to true.
    /// </summary>
    private readonly List<ParticleSystem> _cachedParticleSystems = new List<ParticleSystem>();
    private readonly List<UnityEngine.Animation> _cachedAnimations = new List<UnityEngine.Animation>();
    private readonly List<Animator> _cachedAnimators = new List<Animator>();
    private readonly List<IControlableFX> _cachedFXs = new List<IControlableFX>();
    private int _animatorStateId;
    /// <summary>
    /// This is set by the latest Play and cleared after the push, so the object is not pushed to
    /// the pool twice.
    /// </summary>
    private IPoolManager _poolManager;

    public virtual event Action<PrefabFX> FinishedPlaying;

    public bool IsPlaying { get { return this._isPlaying; } }

    public void Play(IPoolManager poolManager = null) {
      this.Play(false, poolManager);
    }

    public void Play(bool rescan, IPoolManager poolManager = null) {
      this.gameObject.SetActive(true);

      if (rescan)
        this.ClearLists();
      
      this.FillLists();

      // A hash of 0 serves as the marker for "no state configured".
      this._animatorStateId = !this._animatorState.IsNotEmpty() ? 0 : Animator.StringToHash(this._animatorState);

      foreach (var ps in this._cachedParticleSystems) {
        ps.Play(withChildren: true);
      }

      foreach (var ca in this._cachedAnimations) {
        ca.Play();
      }

      foreach (var fx in this._cachedFXs) {
        fx.Play();
      }
      
      foreach (var oa in this._cachedAnimators) {
        oa.enabled = true;
        oa.Play(this._animatorStateId == 0 ? oa.GetCurrentAnimatorStateInfo(0).fullPathHash : this._animatorStateId);  
      }

      this._isPlaying = true;

      this._poolManager = poolManager;
    }

    /// <summary>
    /// Unlike the other overloads, this one neither activates the GameObject nor starts particle
    /// systems or IControlableFX components, and it never rescans.
    /// </summary>
    public void Play(float speedFactor, IPoolManager poolManager = null) {
      this.FillLists();

      this._animatorStateId = !this._animatorState.IsNotEmpty() ? 0 : Animator.StringToHash(this._animatorState);

      foreach (var ca in this._cachedAnimations) {
        foreach (AnimationState animationState in ca) {
          // Speeds are multiplied onto their current values, so repeated calls compound: two calls
          // with a factor of 2 give 4× speed, and nothing here resets them.
          animationState.speed *= speedFactor;
        }
        ca.Play();
      }
      
      foreach (var oa in this._cachedAnimators) {
        oa.enabled = true;
        oa.speed *= speedFactor;
        oa.Play(this._animatorStateId == 0 ? oa.GetCurrentAnimatorStateInfo(0).fullPathHash : this._animatorStateId);  
      }

      this._isPlaying = true;

      this._poolManager = poolManager;
    }
    
    /// <summary>
    /// When clear is true, particles that were already emitted are removed, and the flag is also
    /// passed on to each IControlableFX.
    /// </summary>
    public void Stop(bool clear) {
      if (!this._isPlaying)
        return;

      foreach (var ps in this._cachedParticleSystems) {
        ps.Stop();
        if (clear)
          ps.Clear();
      }

      foreach (var ca in this._cachedAnimations) {
        ca.Stop();
      }

      foreach (var oa in this._cachedAnimators) {
        // A disabled Animator counts as finished in Update's completion check.
        oa.enabled = false;
      }

      foreach (var fx in this._cachedFXs) {
        fx.Stop(clear);
      }

      // Calling Update directly runs the completion check right away, so FinishedPlaying can fire
      // inside Stop if every part now reports that it is done.
      this.Update();
    }


    private void ClearLists() {
      this._cachedParticleSystems.Clear();
      this._cachedAnimations.Clear();
      this._cachedFXs.Clear();
      this._cachedAnimators.Clear();
    }
    


    private void FillLists() {
      if (!this._cachedParticleSystems.Any())
        this._cachedParticleSystems.AddRange(this.GetComponentsInChildren<ParticleSystem>(true));

      if (!this._cachedAnimations.Any())
        this._cachedAnimations.AddRange(this.GetComponentsInChildren<UnityEngine.Animation>(true));

      if (!this._cachedFXs.Any())
        this._cachedFXs.AddRange(this.GetComponentsInChildren(typeof(IControlableFX), true).Select(o => (IControlableFX)o));

      if (!this._cachedAnimators.Any())
        this._cachedAnimators.AddRange(this.GetComponentsInChildren<Animator>(true));
    }

    private void Update() {
      if (!this._isPlaying)
        return;

      // Null entries, such as destroyed components, count as finished. An Animator counts as
      // finished when it is disabled or its layer-0 normalizedTime has reached 1, which is one
      // full pass of the state.
      if (this._cachedAnimations.All(ca => ca == null || !ca.isPlaying)) {
        if (this._cachedParticleSystems.All(ps => ps == null || !ps.isPlaying)) {
          if (this._cachedFXs.All(f => f == null || !f.IsPlaying)) {
            if (this._cachedAnimators.All(a => !a.enabled || a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)) {
              this._isPlaying = false;
              // The object is pushed only if this pool knows it; otherwise it just stops and the
              // event still fires.
              if (this._poolManager != null && this._poolManager.IsObjectRegistered(this.gameObject)) {
                this._poolManager.Push(this.gameObject, moveToHeap: true, moveToScrapyardLocation: false);
                this._poolManager = null;
              }

              this.FinishedPlaying.Dispatch(this);
            }
          }
        }
      }
    }

    private void Start() {
      // Autostart plays without a pool manager, so the object is never returned to a pool
      // automatically.
      if (this._autostart)
        this.Play(poolManager: null);
    }

    /// <summary>
    /// This is evaluated lazily on each enumeration. It lists Animations and particle systems that
    /// are still playing, plus Animators whose layer-0 state is under one full pass, even when
    /// disabled; IControlableFX parts are not included.
    /// </summary>
    public IEnumerable<UnityEngine.Component> PlayingObjects {
      get {
        foreach (UnityEngine.Animation ca in this._cachedAnimations.Where(ca => ca != null && ca.isPlaying))
          yield return ca;
        
        foreach (ParticleSystem ps in this._cachedParticleSystems.Where(ca => ca != null && ca.isPlaying))
          yield return ps;

        foreach (Animator a in this._cachedAnimators.Where(ca => ca != null && ca.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f))
          yield return a;
      }
    }
  }
}
