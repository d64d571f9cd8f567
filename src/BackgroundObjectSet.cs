/*
 * Builds the background objects for one ramp from the packed records in treesData and manages them
 * as a group. The constructor picks a layer and texture from the ramp's data number, places the
 * set at its ramp slot, and creates one BackgroundObject per record. AdjustPositions marks the
 * whole set destroyed once the scroll offset passes it, and removes objects as they are destroyed.
 * destroyBody empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision.Shapes;

namespace NinjaMission {
	public class BackgroundObjectSet
	{
		public int layer;
		public int currentLevel;
		
		public b2Vec2 startPos, currentPos, size;
		
		
		public float distanceX;
		
		public bool destroyed;
		
		public int texturenum;
		
		public List<GameObjectVelrinor> objList = new List<GameObjectVelrinor>();
		
		public BackgroundObjectSet(ref b2World world,int rampNo,int rampDataNum)
		{
			if (rampDataNum >= 0 && rampDataNum < 5)
				layer = 3;
			else
				layer = 2;
			// Each ramp number occupies its own 480-wide slot along x.
			startPos = new b2Vec2(rampNo*480, 0);
			currentPos = startPos;
			destroyed = false;
			
			size = new b2Vec2(480,320);
			
			// Records are six floats long with room for fifty per ramp, so ramp data 2 starts at
			// 600.
			int start = rampDataNum * 50 * 6;
			
			texturenum = 0;
			
			// Data numbers 0–4 use texture 2, 5–14 use 1, 15–24 use 6, 25–34 use 7, and any other
			// value keeps 0.
			if (rampDataNum >= 0 && rampDataNum < 5)
				texturenum = 2;
			else if (rampDataNum >= 5 && rampDataNum < 15)
				texturenum = 1;
			else if (rampDataNum >= 15 && rampDataNum < 25)
				texturenum = 6;
			else if (rampDataNum >= 25 && rampDataNum < 35)
				texturenum = 7;
			
			for (int i = 0; i < treesData.numObjectsTree[rampDataNum]; i++) {
				int _type = (int)treesData.objectsDataTree[start + i * 6];
				// The stored x and width are halved, and half of the halved width is added to get
				// the centre: x 100 and width 40 give 50 + 10 = 60.
				float _x = treesData.objectsDataTree[start + i * 6 + 1] / 2 + treesData.objectsDataTree[start + i * 6 + 3] / 4;
				// y is flipped against 320 the same way, and the angle is negated below to match
				// the flipped axis.
				float _y = (320) - (treesData.objectsDataTree[start + i * 6 + 2] / 2 + treesData.objectsDataTree[start + i * 6 + 4] / 4);
				float _dimx = treesData.objectsDataTree[start + i * 6 + 3] / 2;
				float _dimy = treesData.objectsDataTree[start + i * 6 + 4] / 2;
				int _angle = (int)treesData.objectsDataTree[start + i * 6 + 5];
				objList.Add(new BackgroundObject(ref world, new b2Vec2(_x + startPos.x, _y + startPos.y), new b2Vec2(_dimx,_dimy), -_angle, layer, _type, texturenum));
			}
			
		}
		
		public void Render()
		{
			int total = objList.Count;
			for (int i = 0; i < total; i++) {
				objList[i].Render(0);
			}
		}
		
		public void AdjustPositions()
		{
			float parallax = 1.0f;
			if (layer == 3) {
				parallax = 0.05f;
			}
			else if (layer == 2) {
				if (RenderingEngine.mobileTrue) {
					parallax = 0.05f;
				}
				else {
					parallax = 0.2f;
				}
			}
			
			distanceX = (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX) * parallax - startPos.x;
			
			// Once the scroll offset is more than 480 past startPos.x, every object is removed on
			// this pass.
			if (distanceX > 480f)
				destroyed = true;
			
			for (int i = 0; i < objList.Count; i++) {
				if (objList[i].destroyed || destroyed) {
					objList[i].destroyBody();
					objList.RemoveAt(i);
					// Stepping back keeps the element that shifted into slot i from being skipped.
					i--;
				}
				else {
					objList[i].AdjustPositions();
				}
			}
				
		}
		
		public void destroyBody()
		{
			while (objList.Count > 0) {
				objList.ElementAt(0).destroyBody();
				objList.RemoveAt(0);
			}
		}
	}
}
