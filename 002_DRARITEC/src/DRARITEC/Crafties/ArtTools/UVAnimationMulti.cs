/*
 * Variant of UVAnimation where a serialized choice selects which local position, rotation or scale
 * channel drives the flipbook frame. The rest of the index and offset logic stays in the base
 * class. The chosen channel is read fresh every frame through the overridden GetValue.
 */
using UnityEngine;

namespace DRARITEC.Crafties.ArtTools
{
	class UVAnimationMulti : UVAnimation
	{
		#region Enums
		public enum AnimatedAttribute
		{
			TranslateX,
			TranslateY, 
			TranslateZ, 
			RotateX,
			RotateY, 
			RotateZ,
			ScaleX, 
			ScaleY,
			ScaleZ,
		}
		#endregion


		#region Properties
		[SerializeField]
		private AnimatedAttribute _attribute;
		#endregion


		#region Methods
		protected override float GetValue ()
		{
			switch(_attribute)
			{
			case AnimatedAttribute.TranslateX:
				return _animatedNode.transform.localPosition.x;
			case AnimatedAttribute.TranslateY:
				return _animatedNode.transform.localPosition.y;
			case AnimatedAttribute.TranslateZ:
				return _animatedNode.transform.localPosition.z;
			// Rotations come from eulerAngles in degrees, within 0 to 360. _posXScale usually
			// needs adjusting compared with position-driven use.
			case AnimatedAttribute.RotateX:
				return _animatedNode.transform.localRotation.eulerAngles.x;
			case AnimatedAttribute.RotateY:
				return _animatedNode.transform.localRotation.eulerAngles.y;
			case AnimatedAttribute.RotateZ:
				return _animatedNode.transform.localRotation.eulerAngles.z;
			case AnimatedAttribute.ScaleX:
				return _animatedNode.transform.localScale.x;
			case AnimatedAttribute.ScaleY:
				return _animatedNode.transform.localScale.y;
			case AnimatedAttribute.ScaleZ:
				return _animatedNode.transform.localScale.z;

			// Any value outside the enum falls back to local X position, the same value the base
			// class uses.
			default:
				return _animatedNode.transform.localPosition.x;
			}
		}
		#endregion
	}
}
