/*
 * Holds a list of textures together with a rectangle, kept in serialized private fields behind
 * public properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARRITIX
{
	public struct TexturePosition
	{
		[SerializeField]
		private List<Texture2D> _textures;
		[SerializeField]
		private Rect _position;

		public IList<Texture2D> textures
		{
			get { return _textures; }
			// The value must be a List<Texture2D> or null, since any other IList throws on this
			// cast.
			set { _textures = (List<Texture2D>)value; }
		}

		public Rect position
		{
			get { return _position; }
			set { _position = value; }
		}
	}
}
