/*
 * End-of-combat states of a fighter's state machine. Each Enter reads its Hashtable parameters,
 * turns off snapping to the desired position, starts an animation or motion and calls EnterDone.
 * SowingResultsState places the fighter at a given pose and plays a win or lose animation chosen
 * through seeded CombatRandom. DissapearingState either tears the fighter down at once or first
 * sinks it below y = -1.5. SurrenderState crossfades to the surrender animation.
 */
using System;
using System.Collections;
using Settworks.Hexagons;
using UnityEngine;
using UC = UnityEngine.Color32;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget {
  public partial class DeathState : CommonFighterState { }

  [Serializable]
  public partial class SowingResultsState : CommonFighterState {
    public override void Enter(Hashtable _parameters) {
      base.Enter(_parameters);

      // The parameters need "win", "position" and "rotation" entries of exactly these types, since
      // unboxing a missing or mismatched value throws.
      win = (bool)_parameters["win"];
      position = (Vector3)_parameters["position"];
      rotation = (Quaternion)_parameters["rotation"];
      myOwner.ToggleSnapToDesiredPosition(false, Vector3.zero);

      if (win) {
        WinAnimation();
      } else {
        LoseAnimation();
      }

      myOwner.MyTransform.position = position;
      myOwner.myTransform.rotation = rotation;
      // Zeroing x and z keeps only the heading, so the fighter stands upright whatever tilt the
      // given rotation had.
      Vector3 euler = myOwner.myTransform.eulerAngles;
      euler.x = 0f;
      euler.z = 0f;
      myOwner.MyTransform.eulerAngles = euler;

      BlinkController blink = myOwner.gameObject.GetComponent<BlinkController>();
      if (blink != null) {
        blink.StartBlinking();
      }

      EnterDone();
    }

    public override void Exit(FSM.FSMState _nextState) {
      base.Exit(_nextState);
    }

    public void WinAnimation() {
      // The start time comes from seedID and a fixed label, so the same seed reproduces it.
      myOwner.MyAnimator.Play("Win", -1, CombatRandom.Range(seedID, 0, 1f, "WinAnimation"));
      myOwner.MyAnimator.SetInteger("animationSelectionIdle", 6);
    }

    public void LoseAnimation() {
      string loseAnimation = loseAnimations[CombatRandom.Range(seedID, 0, loseAnimations.Length, "LoseAnimation1")];
      myOwner.MyAnimator.Play(loseAnimation, -1, CombatRandom.Range(seedID, 0, 1f, "LoseAnimation2"));
    }
  }

  [Serializable]
  public partial class DissapearingState : CommonFighterState {
    static DissapearingState() {
      DISSAPEAR_SPEED = 1.5f;
    }

    public override void Enter(Hashtable _parameters) {
      base.Enter(_parameters);

      inmediate = (bool)_parameters[INMEDIATE_KEY];

      if (inmediate) {
        ToggleOff();
      } else {
        myOwner.ToggleSnapToDesiredPosition(false, Vector3.zero);
        moving = true;
      }

      EnterDone();
    }

    public override void Exit(FSM.FSMState _nextState) {
      base.Exit(_nextState);
    }

    public override void Update() {
      base.Update();
      if (moving) {
        // The fighter sinks at DISSAPEAR_SPEED units per second in world space. At 1.5, it goes
        // from y = 0 to below -1.5 in about one second.
        myOwner.MyTransform.Translate(Vector3.down * Time.deltaTime * DISSAPEAR_SPEED, Space.World);
        if (myOwner.myTransform.position.y < -1.5f) {
          moving = false;
          ToggleOff();
        }
      }
    }

    private void ToggleOff() {
      myOwner.ToggleSnapToDesiredPosition(false, Vector3.zero);

      myOwner.gameObject.SetActive(false);

      // The result includes the fighter's own transform, which is why the loop skips it.
      Transform[] allTransforms = myOwner.transform.GetComponentsInChildren<Transform>(true);

      for (int i = 0; i < allTransforms.Length; i++) {
        if (allTransforms[i] == myOwner.transform) {
          continue;
        }

        // Only direct children are destroyed, and deeper descendants go with their parents.
        if (allTransforms[i].parent != myOwner.transform) {
          continue;
        }
        
        Destroy(allTransforms[i].gameObject);
      }

      Destroy(myOwner.GetComponent<FighterVisualAspectConfigurator>());
      Destroy(myOwner.GetComponent<Animator>());

      // Every MonoBehaviour left on the object is disabled, the fighter component included.
      foreach (MonoBehaviour mb in myOwner.GetComponents<MonoBehaviour>()) {
        mb.enabled = false;
      }
    }
  }

  [Serializable]
  public partial class SurrenderState : CommonFighterState {
    public override void Enter(Hashtable _parameters) {
      base.Enter(_parameters);

      myOwner.ToggleSnapToDesiredPosition(false, Vector3.zero);
      myOwner.MyAnimator.CrossFade(surrenderAnimationState, 0.3f);
      EnterDone();
    }
  }
}
