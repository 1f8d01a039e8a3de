/*
 * Animates a grid texture atlas as a flipbook driven by a transform value. Start sets the texture
 * scale to one cell and records the current offset. Each frame, Update turns GetValue times
 * _posXScale plus _indexOffset into a cell index. It then moves the texture offset to that cell.
 * Subclasses change the driving value by overriding GetValue.
 */
using UnityEngine;

namespace DRARITEC.Crafties.ArtTools
{
	public class UVAnimation : MonoBehaviour 
	{
		#region Properties
		[SerializeField]
		private int _gridWidth = 4;

		[SerializeField]
		private int _gridHeight = 4;

		[SerializeField]
		protected Transform _animatedNode;

		[SerializeField]
		private float _posXScale = -100;

		[SerializeField]
		private int _indexOffset;
		
		[SerializeField]
		private string _texture = "_MainTex";
		#endregion


		#region Members
		private Vector2 _cellSize;
		private Material _material;
		private Vector2 _prevOffset;
		#endregion


		#region Methods
		public void Start()
		{
			if(_animatedNode == null)
			{
				Debug.LogError("Animated node not set!", this);
				return;
			}
			
			// For example, a 4x4 grid gives cells of 0.25 by 0.25 in UV space.
			_cellSize = new Vector2(1.0f / _gridWidth, 1.0f / _gridHeight);
			
			// Renderer.material gives this renderer its own material instance, so other objects
			// using the asset are not shifted.
			_material = GetComponent<Renderer>().material;
			_material.SetTextureScale(_texture, _cellSize);
			_prevOffset = _material.GetTextureOffset(_texture);
		}
		
		public void Update() 
		{
			if(_animatedNode == null)
			{
				return;
			}
			
			float val = GetValue() * _posXScale;
			// Adding 0.5 before the cast rounds positive values. For example, a local x of -0.034
			// times -100 is 3.4, which becomes 3.9 and then cell 3.
			int cellIndex = (int)(_indexOffset + val + 0.5f);
			Vector2 offset = GetCellOffset(cellIndex);
			
			// The offset is rewritten only when it moves by more than half a cell on either axis,
			// that is, when the cell actually changes.
			if(offset.x - _prevOffset.x > _cellSize.x / 2 || offset.x - _prevOffset.x < -_cellSize.x / 2 ||
			   offset.y - _prevOffset.y > _cellSize.y / 2 || offset.y - _prevOffset.y < -_cellSize.y / 2)
			{
				_material.SetTextureOffset(_texture, offset);
				_prevOffset = offset;
			}
		}
		
		protected virtual float GetValue()
		{
			return _animatedNode.transform.localPosition.x;
		}
		
		private Vector2 GetCellOffset(int cellIndex)
		{
			// Cells fill rows left to right. Index 6 in a 4-wide grid gives y=1 and x=2, which is
			// offset (0.5, 0.25) for 0.25 cells.
			int y = cellIndex / _gridWidth;
			int x = cellIndex - y * _gridWidth;
			
			return new Vector2(x * _cellSize.x, y * _cellSize.y);
		}
		#endregion
	}
}
