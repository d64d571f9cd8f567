/*
 * Routes Box2D contact callbacks to game objects by the integer tag stored as each fixture's user
 * data, casting each body's user data to the game type that tag stands for. BeginContact runs
 * three independent if-else chains, so one contact can fire at most one handler from each chain.
 * EndContact only reports hero sensors leaving ground. PreSolve decides at each step whether a
 * touching pair should collide: it turns contacts off for ropes, bullets, dying or sliding
 * enemies, and barriers during power-ups, and it also makes running enemies jump at barriers. The
 * two static fields are scratch objects shared by every callback.
 */
using Box2D.Common;
using Box2D.Collision;
using Box2D.Collision.Shapes;
using Box2D.Dynamics;
using Box2D.Dynamics.Joints;
using Box2D.Dynamics.Contacts;
using UnityEngine;

namespace NinjaMission{
	public class GameContactListener:b2ContactListener{
		/// <summary>
		/// Scratch manifold shared by every callback; it is filled by GetWorldManifold just before
		/// its normal and first point are read, and each later fill overwrites it.
		/// </summary>
		public static b2WorldManifold worldManifold=new b2WorldManifold();
		/// <summary>
		/// Reused for the upward jump force in PreSolve; x is reset to 0 before each use.
		/// </summary>
		public static b2Vec2 contactB2Vec2=new b2Vec2(0,0);
		public GameContactListener():base(){
		}



		/// <summary>
		/// The casts unbox the user data, so every fixture reaching this listener must carry an int
		/// tag, or the cast throws. Each pair is tested in both orders because Box2D does not fix
		/// which fixture is A.
		/// </summary>
		public override void BeginContact(b2Contact contact){
			int a = (int)contact.GetFixtureA().UserData;
			int b = (int)contact.GetFixtureB().UserData;
			// In this chain the first matching test wins. For example, a=2 with b=GROUNDFIXTURE
			// reaches the hero ground handler and never gets to the rope tests below.
			if((a==2 || a==0) && b==Common.GROUNDFIXTURE){//hero sensor hits enemy
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				temp.startContact(b);
			}else if((b==2 || b==0) && a==Common.GROUNDFIXTURE){//hero sensors hit enemy
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				temp.startContact(a);
			}else if(a==7 && ((b==6) || (b==Common.ENEMYFIXTURE) || (b==Common.ENEMYHEADFIXTURE))){//bullet vs barrier or vs enemy or enemy
				bullet temp=(bullet)contact.GetFixtureA().Body.UserData;
				GameObjectVelrinor temp2=(GameObjectVelrinor)contact.GetFixtureB().Body.UserData;
				temp.startContact(ref temp2);
			}else if(b==7 && ((a==6) || (a==Common.ENEMYFIXTURE) || (a==Common.ENEMYHEADFIXTURE))){//bullet vs barrier or vs enemy or enemy
				bullet temp=(bullet)contact.GetFixtureB().Body.UserData;
				GameObjectVelrinor temp2=(GameObjectVelrinor)contact.GetFixtureA().Body.UserData;
				temp.startContact(ref temp2);
			}else if(
				(a==2 ||a==0 || a==1) &&//hero or race dummy
				(b==(int)EHash.EH_rope_static)){//rope
				// Any of the three hero tags touching a static rope hands the rope object to the
				// hero.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				gameRope temp2=(gameRope)contact.GetFixtureB().Body.UserData;
				temp.startContactRope(ref temp2);
			}else if(
				(b==2 ||b==0 || b==1) &&//hero,race
				(a==(int)EHash.EH_rope_static)){//rope
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				gameRope temp2=(gameRope)contact.GetFixtureA().Body.UserData;
				temp.startContactRope(ref temp2);
			}else if(
				(a==0 || a==1) &&//hero,race
				(b==6)){//barrier
				// Only tags 0 and 1 react to barriers here, not 2. The manifold gives the handler
				// the normal and first contact point, and any body that is not a Barrier is cast
				// to BarrierLower.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				contact.GetWorldManifold(ref worldManifold);
				if(contact.GetFixtureB().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureB().Body.UserData;
					temp.startContactBarrier(ref temp2,a,worldManifold.normal,worldManifold.points[0]);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureB().Body.UserData;
					temp.startContactBarrierLower(ref temp2,a,worldManifold.normal,worldManifold.points[0]);
				}
			}else if(
				(b==0 || b==1) &&//hero,race
				(a==6)){//barrier
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				contact.GetWorldManifold(ref worldManifold);
				if(contact.GetFixtureA().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureA().Body.UserData;
					temp.startContactBarrier(ref temp2,b,worldManifold.normal,worldManifold.points[0]);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureA().Body.UserData;
					temp.startContactBarrierLower(ref temp2,b,worldManifold.normal,worldManifold.points[0]);
				}
			}else if(
				(a==2 ||a==0 || a==1) &&//hero or race dummy
				(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE)){//enemy
				// The enemy handler receives the enemy tag first and the hero tag second.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				Enemy temp2=(Enemy)contact.GetFixtureB().Body.UserData;
				contact.GetWorldManifold(ref worldManifold);
				temp.startContactEnemy(ref temp2,b,a,worldManifold.normal,worldManifold.points[0]);
			}else if(
				(b==2 ||b==0 || b==1) &&//hero
				(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE)){//enemy
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				Enemy temp2=(Enemy)contact.GetFixtureA().Body.UserData;
				contact.GetWorldManifold(ref worldManifold);
				// Arguments are swapped relative to the branch above so the enemy tag still comes
				// first.
				temp.startContactEnemy(ref temp2,a,b,worldManifold.normal,worldManifold.points[0]);
			}else if(
				(a==0 || a==1) &&//hero,race
				(b==(int)OBJECT_FEATURES.knifeToBack_FEATURE)){//tri knife
				// Knife tag against hero tags 0 or 1 passes the knife and the hero tag to the
				// hero's bullet handler.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				Knife temp2=(Knife)contact.GetFixtureB().Body.UserData;
				temp.startContactBullet(ref temp2,a);
			}else if(
				(b==0 || b==1) &&//hero,race
				(a==(int)OBJECT_FEATURES.knifeToBack_FEATURE)){//tri knife
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				Knife temp2=(Knife)contact.GetFixtureA().Body.UserData;
				temp.startContactBullet(ref temp2,b);
			}else if(
				(a==Common.ENEMYSENSORHEADFIXTURE || a==Common.ENEMYSENSORSIDEFIXTURE) &&//enemy can jump, enemy can slide 
				(b==20 || b ==21)){//enemy jumo sensor left right
				// Enemy sensor fixtures meeting jump-sensor tags 20 or 21; the enemy handler gets
				// the jump-sensor tag first, then its own sensor tag.
				Enemy temp=(Enemy)contact.GetFixtureA().Body.UserData;
				temp.startContact(b,a);
			}else if(
				(b==Common.ENEMYSENSORHEADFIXTURE || b==Common.ENEMYSENSORSIDEFIXTURE) &&//enemy can jump ,enemy can slide
				(a==20 || a ==21)){//enemy jump sensor left right
				Enemy temp=(Enemy)contact.GetFixtureB().Body.UserData;
				temp.startContact(a,b);
			}else if(
				(a==Common.ENEMYHEADFIXTURE || a==Common.ENEMYFIXTURE) &&//enemy 11 big enemy small enemy
				(b==Common.GROUNDFIXTURE)){//sensor
				Enemy temp=(Enemy)contact.GetFixtureA().Body.UserData;
				// Ground contact is forwarded only while the enemy is airborne (not landed or
				// jumping); a running enemy touching ground is ignored.
				if(temp.state==Enemy.ENEMY_NOT_LANDED || temp.state==Common.ENEMY_JUMPING){
					temp.startContact(Common.GROUNDFIXTURE);
				}
			}else if(
				(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE) &&//big enemy small enemy
				(a==Common.GROUNDFIXTURE)){//sensor
				Enemy temp=(Enemy)contact.GetFixtureB().Body.UserData;
				if(temp.state==Enemy.ENEMY_NOT_LANDED || temp.state==Common.ENEMY_JUMPING){
					temp.startContact(Common.GROUNDFIXTURE);
				}
			}else if(
				(a==Common.ENEMYSENSORHEADFIXTURE || a==Common.ENEMYSENSORSIDEFIXTURE) &&//enemy can jump, enemy can slide
				(b==6)){//barrier
				Enemy temp=(Enemy)contact.GetFixtureA().Body.UserData;
				if(contact.GetFixtureB().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureB().Body.UserData;
					temp.startContact(ref temp2,a);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureB().Body.UserData;
					temp.startContact(ref temp2,a);
				}
			}else if(
				(b==Common.ENEMYSENSORHEADFIXTURE || b==Common.ENEMYSENSORSIDEFIXTURE) &&//enemy can jump, enemy can slide
				(a==6)){//barrier
				Enemy temp=(Enemy)contact.GetFixtureB().Body.UserData;
				if(contact.GetFixtureA().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureA().Body.UserData;
					temp.startContact(ref temp2,b);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureA().Body.UserData;
					temp.startContact(ref temp2,b);
				}
			}else if(
				(a==14) &&//enemy jump clue
				(b==6)){//barrier
				// The tag-14 body is cast to Hero and given zero vectors, since no manifold is
				// fetched in this branch.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				if(contact.GetFixtureB().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureB().Body.UserData;
					temp.startContactBarrier(ref temp2,a,Box2D.Common.b2Vec2.Zero,Box2D.Common.b2Vec2.Zero);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureB().Body.UserData;
					temp.startContactBarrierLower(ref temp2,a,Box2D.Common.b2Vec2.Zero,Box2D.Common.b2Vec2.Zero);
				}
			}else if(
				(b==14) &&//enemy jump clue
				(a==6)){//barrier
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				if(contact.GetFixtureA().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureA().Body.UserData;
					temp.startContactBarrier(ref temp2,b,Box2D.Common.b2Vec2.Zero,Box2D.Common.b2Vec2.Zero);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureA().Body.UserData;
					temp.startContactBarrierLower(ref temp2,b,Box2D.Common.b2Vec2.Zero,Box2D.Common.b2Vec2.Zero);
				}
			}

			//now these sensor clues can start a jumpsensor contact
			if(
				(a==14) &&//hero or race with enemy jump sensor clue
				(b==20 || b ==21)){//left or right enemy jump sensor
				// Start of the second chain, which is tested whatever the first chain matched. For
				// tags 20 or 21 the hero handler gets the jump-sensor tag first.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				temp.startContact(b,a);
			}else if(
				(b==14) &&//hero or race with enemy jump sensor clue
				(a==20 || a ==21)){//left or right enemy jump sensor
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				temp.startContact(a,b);
			}else if(
				(a==2 ||a==0 || a==1) &&//hero or race dummy
				(b==(int)OBJECT_FEATURES.jewel_FEATURE)){//jewel
				// A hero tag touching a jewel passes the jewel to the hero.
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				Jewel temp2=(Jewel)contact.GetFixtureB().Body.UserData;
				temp.startContactJewel(ref temp2);
			}else if(
				(b==2 ||b==0 || b==1) &&//hero
				(a==(int)OBJECT_FEATURES.jewel_FEATURE)){//jewel
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				Jewel temp2=(Jewel)contact.GetFixtureA().Body.UserData;
				temp.startContactJewel(ref temp2);
			}else if(
				(a==13) &&//can power
				(b==Common.GROUNDFIXTURE)){//power path
				// Tag 13 bodies are cast to Power; touching ground reports the path contact to the
				// power.
				Power temp=(Power)contact.GetFixtureA().Body.UserData;
				temp.startContactPath();
			}else if(
				(b==13) &&//can power
				(a==Common.GROUNDFIXTURE)){//power path
				Power temp=(Power)contact.GetFixtureB().Body.UserData;
				temp.startContactPath();
			}else if(
				(a==(int)OBJECT_FEATURES.jewel_FEATURE) &&//jewel
				(b==Common.GROUNDFIXTURE)){//power path
				// Jewels landing on ground are told with the ground tag.
				Jewel temp=(Jewel)contact.GetFixtureA().Body.UserData;
				temp.startContact (Common.GROUNDFIXTURE);
			}else if(
				(b==(int)OBJECT_FEATURES.jewel_FEATURE) &&//jewel
				(a==Common.GROUNDFIXTURE)){//power path
				Jewel temp=(Jewel)contact.GetFixtureB().Body.UserData;
				temp.startContact (Common.GROUNDFIXTURE);
			}else if(
				(a==13) &&//speed power
				(b==2 || b==0 || b==1)){//hero race
				// Any hero tag touching tag 13 lets the power react to the hero.
				Power temp=(Power)contact.GetFixtureA().Body.UserData;
				temp.startContactHero(); 
			}else if(
				(b==13) &&//speed power
				(a==2 || a==0 || a==1)){//hero race
				Power temp=(Power)contact.GetFixtureB().Body.UserData;
				temp.startContactHero();
			}else if(
				(a==22) &&//sensor clue
				(b==2 || b==0 || b==1)){//hero race
				// Tag 22 is the linking sensor built by a paired EnemyJumpSensorClue; its body
				// user data is the second instance of that pair, which is handed to the hero.
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				EnemyJumpSensorClue temp2=(EnemyJumpSensorClue)contact.GetFixtureA().Body.UserData;
				temp.startContact(ref temp2);
			}else if(
				(b==22) &&//sensor clue
				(a==2 || a==0 || a==1)){//hero race
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				EnemyJumpSensorClue temp2=(EnemyJumpSensorClue)contact.GetFixtureB().Body.UserData;
				temp.startContact(ref temp2);
			}
			//now check for enemy can jumping, and can sliding
			if(
				(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE) &&
				(b==6)){//barrier
				// Third chain: an enemy body, not its sensors, hitting a barrier uses the same
				// enemy handler as the sensor branches, with the body tag.
				Enemy temp=(Enemy)contact.GetFixtureA().Body.UserData;
				if(contact.GetFixtureB().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureB().Body.UserData;
					temp.startContact(ref temp2,a);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureB().Body.UserData;
					temp.startContact(ref temp2,a);
				}
			}else if(
				(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE) &&
				(a==6)){//barrier
				// The branches that follow also cover enemy bodies meeting tags 20 and 21, and
				// knives meeting bullets (both flagged) or tags 5 and 6 (only the knife flagged).
				// Bodies are only flagged here, because Box2D's world is locked during callbacks.
				Enemy temp=(Enemy)contact.GetFixtureB().Body.UserData;
				if(contact.GetFixtureA().Body.UserData is Barrier){
					Barrier temp2=(Barrier)contact.GetFixtureA().Body.UserData;
					temp.startContact(ref temp2,b);
				}else{
					BarrierLower temp2=(BarrierLower)contact.GetFixtureA().Body.UserData;
					temp.startContact(ref temp2,b);
				}
			}else if(
				(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE) &&
				(b==20 || b==21)){//sensor
				((Enemy)contact.GetFixtureA().Body.UserData).startContact(b,a);
			}else if(
				(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE) &&
				(a==20 || a==21)){//sensor
				((Enemy)contact.GetFixtureB().Body.UserData).startContact(a,b);
			}else if(
				(a==(int)OBJECT_FEATURES.knifeToBack_FEATURE && b==7)){
				((GameObjectVelrinor)contact.GetFixtureA().Body.UserData).destroyed=true;
				((GameObjectVelrinor)contact.GetFixtureB().Body.UserData).destroyed=true;
			}else if(
				(a==7 && b==(int)OBJECT_FEATURES.knifeToBack_FEATURE)){
				((GameObjectVelrinor)contact.GetFixtureA().Body.UserData).destroyed=true;
				((GameObjectVelrinor)contact.GetFixtureB().Body.UserData).destroyed=true;
			}else if(
				(a==5 ||a==6) &&
				(b==(int)OBJECT_FEATURES.knifeToBack_FEATURE)){
				((GameObjectVelrinor)contact.GetFixtureB().Body.UserData).destroyed=true;
			}else if(
				(b==5 ||b==6) &&
				(a==(int)OBJECT_FEATURES.knifeToBack_FEATURE)){
				((GameObjectVelrinor)contact.GetFixtureA().Body.UserData).destroyed=true;
			}
		}








		/// <summary>
		/// Only hero tags 2 and 0 leaving ground are reported; a race dummy (tag 1) leaving ground
		/// is not. If a is a hero tag, the reversed order is never checked.
		/// </summary>
		public override void EndContact(b2Contact contact){
			int a = (int)contact.GetFixtureA().UserData;
			int b = (int)contact.GetFixtureB().UserData;
			if(a==2 || a==0){
				if(b==Common.GROUNDFIXTURE){
					Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
					temp.endContact();
				}
			}else if(b==2 || b==0){
				if(a==Common.GROUNDFIXTURE){
					Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
					temp.endContact();
				}
			}
		}
		/// <summary>
		/// Box2D calls this at every step while the fixtures touch and re-enables the contact each
		/// step, so SetEnabled(false) only skips the response for the current step and every rule
		/// is re-checked next step.
		/// </summary>
		public override void PreSolve(b2Contact contact, b2Manifold oldManifold){
			int a = (int)contact.GetFixtureA().UserData;
			int b = (int)contact.GetFixtureB().UserData;
			// Hero on side A. The tests run in priority order: hero state 8 passes through
			// everything, then bullets always pass through.
			if(a==2 || a==0 || a==1){//hero, race
				Hero temp=(Hero)contact.GetFixtureA().Body.UserData;
				if(temp.state == 8){
					contact.SetEnabled(false);
				}else if(b==7){
					contact.SetEnabled(false);
				}else if((b==3) || (b==5) || (b==Common.GROUNDFIXTURE) || (b==6)){
					// Tag 3 always passes through; a hero holding a rope also passes through tags
					// 5 and 6 and ground.
					if(temp.holdingRope || b==3){
						//hero and numchuck
						contact.SetEnabled(false);
					}else if (b==6 && (GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn)) {
						contact.GetWorldManifold(ref worldManifold);
						if(contact.GetFixtureB().Body.UserData is Barrier){
							Barrier temp2=(Barrier)contact.GetFixtureB().Body.UserData;
							temp.startContactBarrier(ref temp2,a,worldManifold.normal,worldManifold.points[0]);
						}else{
							BarrierLower temp2=(BarrierLower)contact.GetFixtureB().Body.UserData;
							temp.startContactBarrierLower(ref temp2,a,worldManifold.normal,worldManifold.points[0]);
						}
						contact.SetEnabled(false);
					}else if(temp.state == 3 && (b == 6)){//race dummy slides and barrier is in the way
						bool barrierOrBarrierLower=false;
						if(contact.GetFixtureB().Body.UserData is Barrier){
							barrierOrBarrierLower=true;
						}
						if(barrierOrBarrierLower==false && a==0){
							return;
						}else{
							contact.SetEnabled(false);
						}
					}
				}else{
					// The hero passes through a sliding enemy's body unless the hero is sliding
					// too.
					if(b==Common.ENEMYFIXTURE){
						Enemy temp2=(Enemy)contact.GetFixtureB().Body.UserData;
						if(temp2.state==Common.ENEMY_SLIDING && temp.state!=3){
							contact.SetEnabled(false);
						}
					}
					if (temp.state == 3 && a == 0) {
						if(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE){
							//big or small enemy
							Enemy temp2=(Enemy)contact.GetFixtureB().Body.UserData;
							// For a sliding tag-0 hero, enemies behind it pass through: an enemy
							// at x 400 and a hero at x 450 are not collided.
							if(temp2.m_centre.x<temp.m_centre.x){
								contact.SetEnabled(false);
							}
						}
					}
					if(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE){//enemy
						Enemy temp2=(Enemy)contact.GetFixtureB().Body.UserData;
						// Dying enemies never collide with the hero.
						if(temp2.state==Common.ENEMY_DEAD_FALLING){//dying enemy
							contact.SetEnabled(false);
						}
					}
				}
			}else if(b==2 || b==0 || b==1){//hero, race
				// Mirror of the side-A rules with the fixture roles swapped.
				Hero temp=(Hero)contact.GetFixtureB().Body.UserData;
				if(temp.state == 8){
					contact.SetEnabled(false);
				}else if(a==7){
					contact.SetEnabled(false);
				}else if((a==3) || (a==5) || (a==Common.GROUNDFIXTURE) || (a==6)){
					if(temp.holdingRope || a==3){
						contact.SetEnabled(false);
					}else if (a==6 && (GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn)) {
						contact.GetWorldManifold(ref worldManifold);
						if(contact.GetFixtureA().Body.UserData is Barrier){
							Barrier temp2=(Barrier)contact.GetFixtureA().Body.UserData;
							temp.startContactBarrier(ref temp2,b,worldManifold.normal,worldManifold.points[0]);
							contact.SetEnabled(false);
						}else{
							BarrierLower temp2=(BarrierLower)contact.GetFixtureA().Body.UserData;
							temp.startContactBarrierLower(ref temp2,b,worldManifold.normal,worldManifold.points[0]);
							contact.SetEnabled(false);
						}
					}else if(temp.state == 3 && (a == 6)){
						bool barrierOrBarrierLower=false;
						if(contact.GetFixtureA().Body.UserData is Barrier){
							barrierOrBarrierLower=true;
						}
						if(barrierOrBarrierLower==false && b==0){
							return;
						}else{
							contact.SetEnabled(false);
						}
					}
				}else{
					if(a==Common.ENEMYFIXTURE){
						Enemy temp2=(Enemy)contact.GetFixtureA().Body.UserData;
						if(temp2.state==Common.ENEMY_SLIDING && temp.state!=3){
							contact.SetEnabled(false);
						}
					}
					if (temp.state == 3 && b == 0) {
						if(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE){
							//big or small enemy
							Enemy temp2=(Enemy)contact.GetFixtureA().Body.UserData;
							if(temp2.m_centre.x<temp.m_centre.x){
								contact.SetEnabled(false);
							}
						}
					}
					if(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE){//enemy
						Enemy temp2=(Enemy)contact.GetFixtureA().Body.UserData;
						if(temp2.state==Common.ENEMY_DEAD_FALLING){//dying enemy
							contact.SetEnabled(false);
						}
					}
				}
			}else if(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE){//enemy
				// Enemy on side A: dying enemies pass through everything, and powers and jewels
				// never block enemies.
				Enemy temp=(Enemy)contact.GetFixtureA().Body.UserData;
				if(temp.state==Common.ENEMY_DEAD_FALLING){//dying enemy
					contact.SetEnabled(false);
				}else if(b==13 || b==(int)OBJECT_FEATURES.jewel_FEATURE){//power or jewel
					contact.SetEnabled(false);
				}else if(b==6){//barrier
					bool barrierOrBarrierLower=false;
					if(contact.GetFixtureB().Body.UserData is Barrier){
						barrierOrBarrierLower=true;
					}
					GameObjectVelrinor temp2=(GameObjectVelrinor)contact.GetFixtureB().Body.UserData;
					// A not-landed enemy of the running type records the barrier that obstructs
					// it.
					if(temp.state==Enemy.ENEMY_NOT_LANDED && temp.m_type == Common.RUNNING_ENEMY){//enemy jumping small is 6
						temp.barrierObstruct=temp2;
					}
					// Sliding, jumping or airborne enemies, the two running types, and any Barrier
					// body pass through without a state change.
					if(temp.state==Common.ENEMY_SLIDING || temp.state==Common.ENEMY_JUMPING || temp.state==Enemy.ENEMY_NOT_LANDED  || temp.m_type == Common.RUNNING_ENEMY_WITH_WEAPON|| temp.m_type == Common.RUNNING_ENEMY || barrierOrBarrierLower==true){
						contact.SetEnabled(false);
					}else if(temp.state==Common.ENEMY_RUNNING){
						contact.SetEnabled(false);
						if(barrierOrBarrierLower){
							temp.slidingCounter=90;
							temp.sliding=true;
							temp.state = Common.ENEMY_SLIDING;
							temp.counter=0;
						}else{
							// Jump: the state becomes ENEMY_JUMPING and an upward force is applied
							// at the centre of mass. Big enemies get 350 at 60 fps or 320
							// otherwise, small ones 220 or 200. Sliding is cleared and the angle
							// reset.
							temp.enemyJump=true;
							temp.state =Common.ENEMY_JUMPING;
							if(temp.bigNotSmall){
								contactB2Vec2.x=0;
								contactB2Vec2.y=RenderingEngine.frameRate60 ? 350:320;
								temp.m_body.ApplyForce(contactB2Vec2,temp.m_body.WorldCenter);
							}else{
								contactB2Vec2.x=0;
								contactB2Vec2.y=RenderingEngine.frameRate60 ? 220:200;
								temp.m_body.ApplyForce(contactB2Vec2,temp.m_body.WorldCenter);
							}
							temp.slidingCounter=0;
							temp.sliding=false;
							temp.m_angle=0;
							temp.counter=0;
						}
					}
				}else if(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE){//enemy on enemy
					// Enemies never collide with one another.
					contact.SetEnabled(false);
				}
			}else if(b==Common.ENEMYFIXTURE || b==Common.ENEMYHEADFIXTURE){//enemy
				// Mirror of the side-A enemy rules with the fixture roles swapped.
				Enemy temp=(Enemy)contact.GetFixtureB().Body.UserData;
				if(temp.state==Common.ENEMY_DEAD_FALLING){//dying enemy
					contact.SetEnabled(false);
				}else if(a==13 || a==(int)OBJECT_FEATURES.jewel_FEATURE){//power or jewel
					contact.SetEnabled(false);
				}else if(a==6){//barrier
					bool barrierOrBarrierLower=false;
					if(contact.GetFixtureA().Body.UserData is Barrier){
						barrierOrBarrierLower=true;
					}
					GameObjectVelrinor temp2=(GameObjectVelrinor)contact.GetFixtureA().Body.UserData;
					if(temp.state==Enemy.ENEMY_NOT_LANDED && temp.m_type == Common.RUNNING_ENEMY){//size == m_type
						temp.barrierObstruct=temp2;
					}
					if(temp.state==Common.ENEMY_SLIDING || temp.state==Common.ENEMY_JUMPING || temp.state==Enemy.ENEMY_NOT_LANDED || temp.m_type == Common.RUNNING_ENEMY_WITH_WEAPON|| temp.m_type == Common.RUNNING_ENEMY || barrierOrBarrierLower==true){
						contact.SetEnabled(false);
					}else if(temp.state==Common.ENEMY_RUNNING){
						contact.SetEnabled(false);
						if(barrierOrBarrierLower){
							temp.slidingCounter=90;
							temp.sliding=true;
							temp.state = Common.ENEMY_SLIDING;
							temp.counter=0;
						}else{
							temp.enemyJump=true;
							temp.state =Common.ENEMY_JUMPING;
							if(temp.bigNotSmall){
								contactB2Vec2.x=0;
								contactB2Vec2.y=RenderingEngine.frameRate60 ? 350:320;
								temp.m_body.ApplyForce(contactB2Vec2,temp.m_body.WorldCenter);
							}else{
								contactB2Vec2.x=0;
								contactB2Vec2.y=RenderingEngine.frameRate60 ? 220:200;
								temp.m_body.ApplyForce(contactB2Vec2,temp.m_body.WorldCenter);
							}
							temp.slidingCounter=0;
							temp.sliding=false;
							temp.m_angle=0;
							temp.counter=0;
						}
					}
				}else if(a==Common.ENEMYFIXTURE || a==Common.ENEMYHEADFIXTURE){//enemy on enemy
					contact.SetEnabled(false);
				}
			}
			//check for any item on item contact
			if(a==(int)OBJECT_FEATURES.jewel_FEATURE && b==(int)OBJECT_FEATURES.jewel_FEATURE){//jewel on jewel
				contact.SetEnabled(false);
			}else if(a==(int)OBJECT_FEATURES.jewel_FEATURE){
				Jewel temp=(Jewel)contact.GetFixtureA().Body.UserData;
				if(temp.jewelType==3 && b!=2 && b !=0 && b!=1){
					contact.SetEnabled(false);
				}
			}else if(b==(int)OBJECT_FEATURES.jewel_FEATURE){
				Jewel temp=(Jewel)contact.GetFixtureB().Body.UserData;
				if(temp.jewelType==3 && a!=2 && a !=0 && a!=1){
					contact.SetEnabled(false);
				}
			}

		}
		public override void PostSolve(b2Contact contact, ref b2ContactImpulse impulse){
		}
	}
}
