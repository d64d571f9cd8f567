/*
 * Places static Box2D sensor boxes and links them two at a time. The first instance built waits in
 * a shared static slot, and the next one builds an extra sensor body, tagged 22, that lies between
 * the two centres. An instance marks itself destroyed once the hero is far enough ahead.
 * destroyBody frees both bodies and empties the slot if this instance still holds it.
 */
using Box2D.Common;
using Box2D.Collision.Shapes;
using Box2D.Dynamics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace NinjaMission{
	public class EnemyJumpSensorClue:GameObjectVelrinor{		

		public bool pairTaken;
		/// <summary>
		/// Shared by all instances, so pairing follows creation order: each new instance either
		/// links to whatever is waiting here or becomes the one waiting.
		/// </summary>
		public static EnemyJumpSensorClue readyToPairEnemyJumpSensorClue;
		public b2Body m_body2;


		public EnemyJumpSensorClue(ref b2World world,b2Vec2 position,b2Vec2 tsize,float angle,int type):base(){						
			m_body=null;
			m_centre=new b2Vec2(position.x,position.y);
			m_dimensions.x=tsize.x;
			m_dimensions.y=tsize.y;
			m_angle=angle;
			// Type 0 gives m_type 13 and fixture tag 20; any other type gives m_type 14 and
			// fixture tag 21.
			if(type==0){
				m_type=13;
			}else{
				m_type=14;
			}
			pairTaken=false;
			m_body2=null;
			SetPhysicalBody(ref world);
			destroyed=false;
		}

		public void SetPhysicalBody(ref b2World world){
			b2BodyDef bodyDef=new b2BodyDef();
			bodyDef.type=b2BodyType.b2_staticBody;
			bodyDef.position.Set(m_centre.x/Common.PTM_RATIO,m_centre.y/Common.PTM_RATIO);
			bodyDef.fixedRotation=true;
			bodyDef.userData=this;
			bodyDef.allowSleep=true;
			m_body=world.CreateBody(bodyDef);
			// Shape definition
			b2PolygonShape shapeDef = new b2PolygonShape();
			// SetAsBox takes half-extents in metres, so pixel sizes are divided by twice the
			// pixel-to-metre ratio.
			shapeDef.SetAsBox(m_dimensions.x/(Common.PTM_RATIO*2.0f),m_dimensions.y/(Common.PTM_RATIO*2.0f));
			// Fixture definition
			b2FixtureDef fixtureDef=new b2FixtureDef();
			fixtureDef.shape=shapeDef;
			fixtureDef.density=0.6f;
			fixtureDef.friction=0.0f;
			fixtureDef.restitution=0f;
			if(m_type==13){
				fixtureDef.userData=20;
			}else{
				fixtureDef.userData=21;
			}
			fixtureDef.isSensor=true;
			m_body.CreateFixture(fixtureDef);


			if(readyToPairEnemyJumpSensorClue!=null){
				pairTaken=true;
				//A ready EnemyJumpSensorClue currently exists
				b2BodyDef bodyDef2=new b2BodyDef();
				bodyDef2.type=b2BodyType.b2_staticBody;
				// Midpoint of the two centres in metres: centres at x 100 and 300 give
				// 400/(2*PTM_RATIO), which is 200 pixels.
				bodyDef2.position.Set((readyToPairEnemyJumpSensorClue.m_centre.x+m_centre.x)/(Common.PTM_RATIO*2f),(readyToPairEnemyJumpSensorClue.m_centre.y+m_centre.y)/(Common.PTM_RATIO*2f));
				bodyDef2.fixedRotation=true;
				bodyDef2.userData=this;
				m_body2=world.CreateBody(bodyDef2);
				b2PolygonShape shapeDef2 = new b2PolygonShape();
				// Half-width is half the x gap from the waiting partner to this one; 300-100 gives
				// 100 pixels. Height is a fixed 30 pixels.
				shapeDef2.SetAsBox((m_centre.x-readyToPairEnemyJumpSensorClue.m_centre.x)/(Common.PTM_RATIO*2.0f),30f/(Common.PTM_RATIO*2.0f));
				b2FixtureDef fixtureDef2=new b2FixtureDef();
				fixtureDef2.shape=shapeDef2;
				fixtureDef2.density=1f;
				fixtureDef2.friction=0f;
				fixtureDef2.restitution=0f;
				fixtureDef2.isSensor=true;
				fixtureDef2.userData=22;
				m_body2.CreateFixture(fixtureDef2);
				readyToPairEnemyJumpSensorClue=null;
			}else{
				readyToPairEnemyJumpSensorClue=this;
				pairTaken=false;
			}
		}



		~EnemyJumpSensorClue(){
		}
		public override void Render(){
		}
		public override void AdjustPositions(){
			// Flagged once the hero's centre is more than 540 units to the right; setting the flag
			// does not free the bodies.
			if(GameController.gameInstance.hero.m_centre.x - m_centre.x>540f){
				destroyed=true;
			}
		}

		public void startContact(GameObjectVelrinor gameObject){
		}
		public override void endContact(){
		}

		public override void destroyBody(){
			if(m_body!=null){
				m_body.World.DestroyBody(m_body);
			}
			m_body=null;
			if(m_body2!=null){
				m_body2.World.DestroyBody(m_body2);
			}
			m_body2=null;
			// Clears the slot so a later instance cannot link to one whose bodies are gone.
			if((object)this==(object)readyToPairEnemyJumpSensorClue){
				readyToPairEnemyJumpSensorClue=null;
			}
		}

	}
}
