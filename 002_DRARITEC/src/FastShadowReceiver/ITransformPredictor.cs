using UnityEngine;

namespace FastShadowReceiver
{
	/// <summary>
	/// Both methods return Bounds used as min-max ranges, one for position and one for angles.
	/// </summary>
	public interface ITransformPredictor
	{
		//Получить Bound (поле с минимальными и максимальными координатами) ароуна в следубщий фрейм
		Bounds PredictNextFramePositionChanges();
		//Получить Bound (поле с минимальными и максимальными углами) ароуна в следубщий фрейм
		Bounds PredictNextFrameEulerAngleChanges();
	}
}
