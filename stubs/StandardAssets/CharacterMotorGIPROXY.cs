// Plain stand-in for Unity Standard Assets' CharacterMotor, in the GIPROXY variant: the same motor.
public class CharacterMotorGIPROXY : CharacterMotor
{
}
