/// <summary>
/// Sound priority levels rising from 100 to 450 in step with their names, plus eReduceVolume set
/// apart at 1000.
/// </summary>
public enum SoundPriority
{
	eVeryLowPriority		= 100,
	eLowPriority 			= 150,
	eSomewhatLowPriority 	= 200,
	eAveragePriority 		= 300,
	eSomewhatHighPriority 	= 350,
	eHighPriority 			= 400,
	eVeryHighPriority 		= 450,
	
	eReduceVolume = 1000,
};
