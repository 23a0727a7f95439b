/*
 * Runs a turn order over a list of targets. Initialize sorts them by initiative. StartNextStep
 * takes the target at StepIndex, or a forced one, and starts its step once it reports ready.
 * EndStep schedules StepEnds after stepEndDelay; StepEnds advances the index, raises turn events
 * and, with autoStepsIncrease, starts the next step. lockStep blocks a second unforced start until
 * the current step ends. An interruption swaps StepTarget without moving StepIndex, and Update
 * force-ends a step whose target stays idle or dead for maxIdleTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class TurnsManager:MonoBehaviour{
    public bool automaticRecoverFromError = true;
    public bool autoStepsIncrease = true;
    public ITurnTarget lastStepTargetSkippedByError;
    public bool lockStep;
    public float maxIdleTime;
    public float stepEndDelay;
    public float timeCounter;
    public List<ITurnTarget> turnTargets = new List<ITurnTarget>();
    public bool waitToEndOfStep = true;

public delegate void TurnStartHandler();
public delegate void TurnEndHandler();
public delegate void TurnStepHandler(ITurnTarget _target);

public static event TurnStartHandler OnTurnStart;

public static event TurnEndHandler OnTurnEnd;

public static event TurnStepHandler OnTurnStepPreStarts;

public static event TurnStepHandler OnTurnStepStarts;

public static event TurnStepHandler OnTurnStepEnds;

public int TurnCounter{get;private set;}

public int StepIndex{get;private set;}

public int StepCount{get;private set;}

public ITurnTarget StepTarget{get;private set;}

public bool Interrupted{get;private set;}

private ITurnTarget ForcedNextStepTarget{get;set;}

/// <summary>
/// The events are static and outlive this component, so their handlers are dropped here.
/// </summary>
private void OnDestroy(){
OnTurnStart=null;
OnTurnEnd=null;
OnTurnStepPreStarts=null;
OnTurnStepStarts=null;
OnTurnStepEnds=null;}

private void Update(){
if(!automaticRecoverFromError){
return;
}
if(StepTarget==null||
(!StepTarget.IsIdle()&&
!StepTarget.IsDead())){
if(StepTarget!=null&&!StepTarget.IsIdle()){
timeCounter=0f;
}
return;
}
// Only an idle or dead target reaches this point; a busy target resets the timer above.
timeCounter+=Time.deltaTime;
if(timeCounter>=maxIdleTime){
// If this target was already force-ended and no new step has started since, StepIndex is moved one
// further so recovery does not stay on it.
if(lastStepTargetSkippedByError==StepTarget&&turnTargets.Count>0){
if(StepIndex>=turnTargets.Count){
StepIndex=0;
}
else{
StepIndex+=1;
}
}
lastStepTargetSkippedByError=StepTarget;
StepTarget.EndStep();
timeCounter=0f;
}}

public void Initialize(params ITurnTarget[] _targets){

turnTargets.AddRange(
SetInitiatives(_targets));
StepCount=0;}

public void StartNextStep(ITurnTarget _forced=
null){
if(!this.enabled){
return;
}
if(lockStep&&_forced==null){
return;
}
// The wrap covers an index left past the end by removals.
lockStep=true;if(StepIndex>=turnTargets.Count){
StepIndex=0;
}
if(StepIndex>=turnTargets.Count){
return;
}
ITurnTarget _target=_forced==null?
turnTargets[this.StepIndex]:_forced;
if(_target.ReadyToStartStep()){
StepStarts(_target);
}else{
// The handler detaches itself when it fires, so each wait starts the step once.
_target.OnReadyToStartStep+=HandleOnReadyToStartStep;
}}

private void HandleOnReadyToStartStep(object sender,EventArgs e){
ITurnTarget _target=(ITurnTarget)sender;
_target.OnReadyToStartStep-=HandleOnReadyToStartStep;
StepStarts(_target);}

private void StepStarts(ITurnTarget _stepTarget){
lastStepTargetSkippedByError=null;
StepTarget=_stepTarget;

// Interrupted is read before it is cleared, so a resumed step skips the pre-start and start events
// and DoStartStepActions learns it is resuming.
bool wasInterrupted=
Interrupted;

Interrupted=false;if(StepIndex==0&&
OnTurnStart!=null){
OnTurnStart();
}
if(!wasInterrupted){
if(
OnTurnStepPreStarts!=null){
OnTurnStepPreStarts(StepTarget);
}
if(OnTurnStepStarts!=null){
OnTurnStepStarts(StepTarget);}
}

// A target that skips its turn ends at once through StepEnds, without stepEndDelay.
CombatManager.Instance.ReplayManager.IncrementTickCount(null);if(StepTarget.SkipMyTurn()){
StepEnds(StepTarget);
return;
}

if(waitToEndOfStep){

StepTarget.DoStartStepActions(wasInterrupted);
}
else{

StepTarget.DoStartStepActions(wasInterrupted);
EndStep(StepTarget);
}}

public void EndStep(ITurnTarget _who){

if(_who!=StepTarget){


return;

}

// With a zero delay the coroutine runs StepEnds before StartCoroutine returns.
this.StartCoroutine(
DelayStepEnd(_who,stepEndDelay));}

public void InterruptCurrentStep(ITurnTarget _whoInterrupted,
string reason){
if(StepTarget!=null){
StepTarget.InterruptStep(_whoInterrupted,reason);
}
if(_whoInterrupted==StepTarget){
return;
}
// StepIndex is left unchanged, so when the interrupter's step ends StepEnds does not advance and
// the interrupted slot starts again.
StepTarget=_whoInterrupted;
Interrupted=true;}

public void RemoveTurnTargetAndEndStep(ITurnTarget _who){
int removedIndex=turnTargets.IndexOf(_who);
if(removedIndex>=0){
turnTargets.Remove(_who);
// The next target shifts into this slot, so step back to keep it for StepEnds to advance to.
if(_who==StepTarget&&removedIndex==StepIndex&&!Interrupted){
StepIndex--;
}
}
if(_who==StepTarget){
EndStep(_who);
}}

public void RemoveTurnTarget(ITurnTarget _who){

if(turnTargets.Contains(_who)){


turnTargets.Remove(_who);
}}

public bool IAmTheNext(ITurnTarget _who){
// Example: with three targets and StepIndex 2, pick becomes 3 and wraps to 0; targets that skip
// their turn are passed over for at most one full lap.
int pick=Interrupted?StepIndex:StepIndex+1;
if(pick>=turnTargets.Count){
pick=0;
}
int firstPick=pick;
while(turnTargets[pick].SkipMyTurn()){
pick++;
if(pick==turnTargets.Count){
pick=0;
}
if(pick==firstPick){
break;
}
}
return _who==turnTargets[pick];}

public List<ITurnTarget>GetListOfTurnTargets(){

return turnTargets;}

public void Reset(){
StepIndex=0;
lockStep=false;
StepTarget=null;
turnTargets.Clear();}

/// <summary>
/// Sorts the given array in place by descending initiative, ties by descending GameObject name;
/// initiatives 5 then 9 are swapped to 9, 5.
/// </summary>
private ITurnTarget[]SetInitiatives(ITurnTarget[]_targets){

int i,j;
ITurnTarget temp;

for(i=0;i<_targets.Length;i++){
for(j=i+1;j<_targets.Length;j++){
float first=_targets[i].GetInitiative();
float second=_targets[j].GetInitiative();
bool swap=false;
if(second==first){
string secondName=_targets[j].GetGameObject().name;
string firstName=_targets[i].GetGameObject().name;
swap=secondName.CompareTo(firstName)>0;
}else{
swap=second>first;
}
if(swap){
temp=_targets[i];
_targets[i]=_targets[j];
_targets[j]=temp;
}
}
}
return _targets;}

private void StepEnds(ITurnTarget _who){
// After an interruption no end event fires and StepIndex stays; wrapping past the last target
// counts one full turn.
if(!Interrupted){
if(OnTurnStepEnds!=null){
OnTurnStepEnds(StepTarget);
}
StepIndex++;
if(StepIndex>=turnTargets.Count){
StepIndex=0;
TurnCounter++;

if(OnTurnEnd!=null){
OnTurnEnd();
}}
}

lockStep=false;


StepCount++;

if(autoStepsIncrease){

StartNextStep();
}}

private IEnumerator TryToStartNextStep(ITurnTarget _who){
// Polls once per frame until the target is idle, then starts the next step.
while(!_who.IsIdle()){
yield return new WaitForEndOfFrame();
}
StartNextStep();}

private IEnumerator DelayStepEnd(ITurnTarget _target,
float _delay){
if(_delay!=0f){
yield return new WaitForSeconds(_delay);
}
StepEnds(_target);}}
