namespace NinjaMission {
	/// <summary>
	/// One point of the drawn rope, moved by Verlet integration: the step from the previous
	/// position carries over as velocity.
	/// </summary>
	public class VPoint
	{
		public float x, y;
		float prevX, prevY;

		/// <summary>
		/// Places the point at rest.
		/// </summary>
		public void setPos(float argX, float argY)
		{
			x = prevX = argX;
			y = prevY = argY;
		}

		/// <summary>
		/// Pulls the point down by 10 px per second of dt; the pull builds up as velocity.
		/// </summary>
		public void applyGravity(float dt)
		{
			y -= 10f * dt;
		}

		public void update()
		{
			float oldX = x;
			float oldY = y;
			x += x - prevX;
			y += y - prevY;
			prevX = oldX;
			prevY = oldY;
		}
	}
}
