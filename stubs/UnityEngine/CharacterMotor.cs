// Stand-in for Unity's Standard Assets CharacterMotor: the members the scripts call, with no
// movement of its own.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public class CharacterMotorMovement
	{
		public float maxForwardSpeed = 10;
		public float maxSidewaysSpeed = 10;
		public float maxBackwardsSpeed = 10;
	}

	public bool canControl = true;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
}
