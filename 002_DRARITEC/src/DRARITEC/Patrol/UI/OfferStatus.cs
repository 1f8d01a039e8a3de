using System;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Serializable with implicit values 0 to 4, so reordering changes serialized statuses.
    /// </summary>
    [Serializable]
	public enum OfferStatus
	{
		Wait,	//ждать события
		Show,	//показать только один раз на сессию
		Cooldown,	//перезарядка
		Complete,	//сдать предложение
		Bought	//проигрывать серию анимаций и куплено
	}
}
