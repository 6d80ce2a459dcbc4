/*
 * Runs a scripted cutscene as a list of Steps, each holding MiniSteps that move or turn a
 * GirlCutscene character, play a clip, wait or show text. Each frame, Update dispatches every
 * mini-step of the current Step by its type. Each handler call moves that mini-step's stored state
 * one stage, from ENTER to UPDATE to EXIT. Reaching EXIT bumps curStep, which moves the whole
 * cutscene on. Progress is written into the serialized MiniStep data, and this class never resets
 * it.
 */
using UnityEngine;

public enum STEP_TYPE
{
	MOVE_TO,
	TEXT,
	WAIT,
	ACT_SHEET,
	ANIMATION,
	LOOT_AT
};

public enum CURRENT_STATE
{
	ENTER,
	UPDATE,
	EXIT
};

/// <summary>
/// An action starts when curState is ENTER. waitTime is read by WAIT, moveTo by MOVE_TO and
/// LOOT_AT, and animClip by ANIMATION.
/// </summary>
[System.Serializable]
public class MiniStep{
	public STEP_TYPE stepType;
	public CURRENT_STATE curState;
	public float waitTime;
	public GirlCutscene girlScript;
	public GameObject moveTo;
	public AnimationClip animClip;
}

[System.Serializable]
public class Step{
	public MiniStep[] steps;	
}

[System.Serializable]
public class Cutscene
{
	public Step[] CutsceneStep;
}

[System.Serializable]
public class CutsceneManager : MonoBehaviour {

public Cutscene manager;
private int curStep = 0;
private bool isStarted = false;

public void Start () {
	isStarted = true;
}

public void Update()
{
	if(isStarted && curStep < manager.CutsceneStep.Length)
	{
		// The first mini-step to reach EXIT advances curStep for the whole Step, and the loop
		// continues with the same i against the next Step's array. ACT_SHEET has no branch, so
		// such a mini-step is passed over and never advances curStep.
		for (int i = 0; curStep < manager.CutsceneStep.Length && i < manager.CutsceneStep[curStep].steps.Length; i++)
		{			
			if(manager.CutsceneStep[curStep].steps[i].stepType == STEP_TYPE.WAIT)
				WaitState(i);
			else
			if(manager.CutsceneStep[curStep].steps[i].stepType == STEP_TYPE.MOVE_TO)
				MoveToState(i);
			else
			if(manager.CutsceneStep[curStep].steps[i].stepType == STEP_TYPE.ANIMATION)
				AnimationState(i);
			else
			if(manager.CutsceneStep[curStep].steps[i].stepType == STEP_TYPE.TEXT)
				TextState(i);
			else
			if(manager.CutsceneStep[curStep].steps[i].stepType == STEP_TYPE.LOOT_AT)
				LookAtState(i);
		}	
	}
}

public void WaitState(int index){
	CURRENT_STATE state = manager.CutsceneStep[curStep].steps[index].curState;
	if(state == CURRENT_STATE.ENTER)
	{
		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.UPDATE;
		// Turns the relative delay into an absolute end time. For example, waitTime 2 entered at
		// Time.time 10 becomes 12, and UPDATE marks EXIT on the first frame after 12.
		manager.CutsceneStep[curStep].steps[index].waitTime = manager.CutsceneStep[curStep].steps[index].waitTime + Time.time;
	}
	else
	if(state == CURRENT_STATE.UPDATE)
	{
		if(manager.CutsceneStep[curStep].steps[index].waitTime < Time.time)
			manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
	}
	else
	if(state == CURRENT_STATE.EXIT)
	{
		// EXIT is handled on the frame after the one that set it, so every mini-step spans at
		// least three frames.
		curStep = curStep + 1;
	}
}

public void MoveToState(int index){

	CURRENT_STATE state = manager.CutsceneStep[curStep].steps[index].curState;
	if(state == CURRENT_STATE.ENTER)
	{
		if (manager.CutsceneStep[curStep].steps[index].girlScript)
			manager.CutsceneStep[curStep].steps[index].girlScript.startMoveTo();

		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.UPDATE;
	}
	else
	if(state == CURRENT_STATE.UPDATE)
	{
		if (manager.CutsceneStep[curStep].steps[index].girlScript)
		{
			// moveTo must be assigned when girlScript is set, because its position is read on
			// every UPDATE frame until the character's moveTo returns true.
			if (manager.CutsceneStep[curStep].steps[index].girlScript.moveTo(manager.CutsceneStep[curStep].steps[index].moveTo.transform.position))
				manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
		}
		else
		{
			// Without a character, the move completes at once.
			manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
		}
			
	}
	else
	if(state == CURRENT_STATE.EXIT)
	{	
		curStep = curStep + 1;	
	}
}

public void AnimationState(int index){

	CURRENT_STATE state = manager.CutsceneStep[curStep].steps[index].curState;
	if(state == CURRENT_STATE.ENTER)
	{		
		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.UPDATE;
	}
	else
	if(state == CURRENT_STATE.UPDATE)
	{
		if (manager.CutsceneStep[curStep].steps[index].girlScript)
		{
			GirlCutscene girl = manager.CutsceneStep[curStep].steps[index].girlScript;
			// The clip is started once, and the mini-step exits on the same frame without waiting
			// for the clip to finish.
			girl.PlayAnimationClip(manager.CutsceneStep[curStep].steps[index].animClip);
		}
		
		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;	

	}
	else
	if(state == CURRENT_STATE.EXIT)
	{	
		curStep = curStep + 1;	
	}
}

public void TextState(int index){
	CURRENT_STATE state = manager.CutsceneStep[curStep].steps[index].curState;
	if(state == CURRENT_STATE.ENTER)
	{
		// TEXT only passes through the three states here, so it takes three frames and shows
		// nothing.
		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.UPDATE;
	}
	else
	if(state == CURRENT_STATE.UPDATE)
	{
		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
	}
	else
	if(state == CURRENT_STATE.EXIT)
	{
		curStep = curStep + 1;
	}
}

public void LookAtState(int index){

	CURRENT_STATE state = manager.CutsceneStep[curStep].steps[index].curState;
	if(state == CURRENT_STATE.ENTER)
	{
		// Calls the same startMoveTo as MOVE_TO. LookAtPos is then polled until it returns true,
		// and moveTo must be assigned.
		if (manager.CutsceneStep[curStep].steps[index].girlScript)
			manager.CutsceneStep[curStep].steps[index].girlScript.startMoveTo();

		manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.UPDATE;
	}
	else
	if(state == CURRENT_STATE.UPDATE)
	{
		if (manager.CutsceneStep[curStep].steps[index].girlScript)
		{
			GirlCutscene girl = manager.CutsceneStep[curStep].steps[index].girlScript;
			if (girl.LookAtPos(manager.CutsceneStep[curStep].steps[index].moveTo.transform.position))
				manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
		}
		else
		{
			manager.CutsceneStep[curStep].steps[index].curState = CURRENT_STATE.EXIT;
		}
			
	}
	else
	if(state == CURRENT_STATE.EXIT)
	{
		curStep = curStep + 1;
	}
}
}
