/*
 * Thin wrapper over Rewired's joystick list for rumble: sets both motors or stops vibration on the
 * joystick at a given index.
 */
using Rewired;
using UnityEngine;

public sealed class EnvironmentAdapter
{
	//vars    
	public static bool ouyaRunning;
	//other vars
	public static bool rmpshkrSpecial = false;
		
	//functions
	public EnvironmentAdapter()
	{                
	}

	public void init()
	{
	}

	public void ControllerVibrate(int controllerIndex, int leftMotor, int rightMotor, int timeMS)
	{
		// Motor 0 takes leftMotor and motor 1 takes rightMotor; controllerIndex must be a valid
		// joystick index.
		Rewired.ReInput.controllers.Joysticks[controllerIndex].SetVibration(0, leftMotor);
		Rewired.ReInput.controllers.Joysticks[controllerIndex].SetVibration(1, rightMotor);
	}

	public void ControllerVibrateStop(int controllerIndex)
	{
		Rewired.ReInput.controllers.Joysticks[controllerIndex].StopVibration();
	}
}
