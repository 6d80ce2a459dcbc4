/*
 * Drives all hinge joints under this object together. startMachine turns on each motor with the
 * given velocity and force; stopMachine turns them off with both set to zero.
 */
using UnityEngine;

public class HingeTriggerRoom : MonoBehaviour {
	private HingeJoint[] hingeJoints; 
	private HingeJoint joint;

	public void Start () {
		this.hingeJoints = this.GetComponentsInChildren<HingeJoint>();
	}
	        
	public void startMachine(float velocity, float force){
		foreach(HingeJoint j in this.hingeJoints){
			j.useMotor = true;
			// JointMotor is a struct, so the changed copy has to be assigned back.
			JointMotor motor = j.motor;
			motor.targetVelocity = velocity;
			motor.force = force;
			j.motor = motor;
		}
	}
	
	public void stopMachine(){
		foreach(HingeJoint j in this.hingeJoints){
			j.useMotor = false;
			JointMotor motor = j.motor;
			motor.targetVelocity = 0;
			motor.force = 0;	
			j.motor = motor;
		}
	}
}
