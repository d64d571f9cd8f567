/*
 * Abstract base for game objects backed by a Box2D body, holding geometry, velocity, colour and
 * state flags; subclasses supply rendering, position adjustment, contact ending and body
 * destruction.
 */
namespace NinjaMission
{
	public abstract class GameObjectVelrinor
	{
		public Box2D.Common.b2Vec2 m_centre = Box2D.Common.b2Vec2.Zero;

		public Box2D.Common.b2Vec2 m_dimensions = Box2D.Common.b2Vec2.Zero;

		public Box2D.Dynamics.b2Body m_body;

		public float[] linearVel = new float[2];

		public float m_radius;

		public float angularVel;

		public float[] RGBA;

		public float m_angle;

		public float red;

		public float blue;

		public float green;

		public float alpha;

		public int box2dTag;

		public bool destroyed;

		public int m_type;

		public bool freezed;

		public float delayTime;

		protected GameObjectVelrinor ()
		{
			// RGBA starts as white with zero alpha; the separate red, green, blue and alpha fields
			// are not set here.
			this.RGBA = new float[] {
				1f,
				1f,
				1f,
				0f
			};
		}

		~GameObjectVelrinor ()
		{
		}

		public virtual void Render (int number)
		{

		}

		public abstract void Render ();

		public abstract void AdjustPositions ();

		/// <summary>
		/// Does nothing by default; subclasses override it to react to contact.
		/// </summary>
		public virtual void startContact (int collideWithFeature)
		{

		}

		public abstract void endContact ();

		public abstract void destroyBody ();
	}
}
