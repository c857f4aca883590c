/*
 * Keeps one shared, static score state for a stage. ComputeScore adds points, and a hit in a chain
 * is worth its place in the chain times the base score. Update ends a chain once more than
 * HIT_MIN_TIME seconds pass without a hit, and counts it as a combo if it held two or more hits.
 * Update also animates two on-screen texts: a counter that pops large on each hit and shrinks
 * back, after which both texts shrink to nothing when the chain ends. It also raises a star flag
 * when the score crosses thresholds set by ComputeDeltaStar. Awake must run before any other
 * member, because every method touches the texts it finds, and Init resets everything for a new
 * stage.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreHandler : MonoBehaviour
{
	// Static properties
	public static int ENERGY_MAX_COMBO_BONUS = 10;
	public static int ENERGY_MAX_HITS_BONUS = 10;	
	public static int ENERGY_BONUS = 10;
	/// <summary>
	/// Target score for each stage from 1 to 48. ComputeScoreToReach reads these as they are, and
	/// ComputeDeltaStar reads them divided by 6.
	/// </summary>
	public static int STAGE_1_SCORE = 1000;
	public static int STAGE_2_SCORE = 1200;
	public static int STAGE_3_SCORE = 1400;
	public static int STAGE_4_SCORE = 1600;
	public static int STAGE_5_SCORE = 2000;	
	public static int STAGE_6_SCORE = 2400;	
	public static int STAGE_7_SCORE = 2600;	
	
	public static int STAGE_8_SCORE = 4000;	
	public static int STAGE_9_SCORE = 4000;
	public static int STAGE_10_SCORE = 4000;	
	public static int STAGE_11_SCORE = 4500;
	public static int STAGE_12_SCORE = 5000;
	public static int STAGE_13_SCORE = 6000;
	public static int STAGE_14_SCORE = 7000;
	
	public static int STAGE_15_SCORE = 15000;
	public static int STAGE_16_SCORE = 10000;
	public static int STAGE_17_SCORE = 10000;
	public static int STAGE_18_SCORE = 11000;
	
	public static int STAGE_19_SCORE = 10000;
	public static int STAGE_20_SCORE = 10000;
	public static int STAGE_21_SCORE = 10000;
		
	public static int STAGE_22_SCORE = 15000;	
	public static int STAGE_23_SCORE = 15000;	
	public static int STAGE_24_SCORE = 15000;	
	public static int STAGE_25_SCORE = 15000;	
	public static int STAGE_26_SCORE = 15000;	
	public static int STAGE_27_SCORE = 15000;	
	public static int STAGE_28_SCORE = 15000;	
	
	public static int STAGE_29_SCORE = 50000;	
	public static int STAGE_30_SCORE = 30000;
	public static int STAGE_31_SCORE = 35000;
	public static int STAGE_32_SCORE = 35000;
	
	public static int STAGE_33_SCORE = 6000;
	public static int STAGE_34_SCORE = 6000;
	public static int STAGE_35_SCORE = 15000;
	public static int STAGE_36_SCORE = 15000;
	
	public static int STAGE_37_SCORE = 9000;
	public static int STAGE_38_SCORE = 9000;
	public static int STAGE_39_SCORE = 10000;
	public static int STAGE_40_SCORE = 10000;
	
	public static int STAGE_41_SCORE = 10000;
	public static int STAGE_42_SCORE = 10000;
	public static int STAGE_43_SCORE = 11000;
	public static int STAGE_44_SCORE = 12000;
		
	public static int STAGE_45_SCORE = 13000;
	public static int STAGE_46_SCORE = 14000;	
	public static int STAGE_47_SCORE = 15000;
	public static int STAGE_48_SCORE = 18000;	
	
	/// <summary>
	/// States of the text animation in Update. SCALE_DOWN shrinks the counter back to rest after a
	/// hit, FADE shrinks both texts to zero after a chain ends, and IDLE does nothing.
	/// </summary>
	public static int SCALE_DOWN = 1;
	public static int FADE = 2;
	public static int IDLE = 3;
		
	/// <summary>
	/// Resting size of textCombo2, set by Init and again on every hit.
	/// </summary>
	public static float START_X_SCALE = 0.24f;
	public static float START_Y_SCALE = 0.16f;	
	
	/// <summary>
	/// Resting size of textCombo, which SCALE_DOWN returns it to.
	/// </summary>
	public static float START_X_SCALE2 = 0.45f;
	public static float START_Y_SCALE2 = 0.3f;	
		
	public static float END_X_SCALE = START_X_SCALE*1.4f;
	public static float END_Y_SCALE = START_Y_SCALE*1.4f;		
	
	/// <summary>
	/// Pop size of textCombo on each hit, 1.6 times rest, which is 0.72 by 0.48. At one unit per
	/// second SCALE_DOWN needs 0.27 s to bring x back to 0.45 and 0.18 s to bring y back to 0.3.
	/// </summary>
	public static float END_X_SCALE2 = START_X_SCALE2*1.6f;
	public static float END_Y_SCALE2 = START_Y_SCALE2*1.6f;	

	/// <summary>
	/// Longest gap in seconds allowed between hits. ComputeScore zeroes comboTimer on every hit, so
	/// the window runs from the latest hit, not the first.
	/// </summary>
	public static float HIT_MIN_TIME = 2.0f;	
	
	// Static timing variables
	public static float comboTimer;
	
	// Static counter variables
	public static int currentHit;
	
	// Static score variables
	public static float totalScore;
	/// <summary>
	/// Copied from totalScore at the end of every unpaused Update, and ComputeScore doesn't touch
	/// it, so the gap between the two is what was scored since that copy.
	/// </summary>
	public static float lastTotalScore;
	/// <summary>
	/// Set by ComputeScoreToReach from the stage table and cleared by Init.
	/// </summary>
	public static float scoreToReach;

	/// <summary>
	/// Star spacing, which is the stage score divided by 6 in integer arithmetic.
	/// </summary>
	public static float deltaStarBase;
	/// <summary>
	/// Score at which Update flags the next star. After each star it moves up two bases, so stars
	/// come at 1, 3 and 5 bases; for stage 1, base 166 gives 166, 498 and 830.
	/// </summary>
	public static float deltaStar;
	/// <summary>
	/// Update stops flagging stars once this reaches 3.
	/// </summary>
	public static int starsGenerated;
	
	// Others counter variables
	int lastHit;
	/// <summary>
	/// Chains of two or more hits, counted when one times out in Update or by FlushCombosStat.
	/// </summary>
	public static int numCombos;
	/// <summary>
	/// Raised once for each combo hit in ComputeScore.
	/// </summary>
	public static int numEnergy;	
	/// <summary>
	/// Raised by each non-combo ComputeScore call that has isStar set.
	/// </summary>
	public static int numStars;		
	/// <summary>
	/// Longest counted chain so far.
	/// </summary>
	public static int maxHits;
	
	/// <summary>
	/// While true, Update runs the text animation. A hit during in-game play sets it, and the end
	/// of FADE clears it.
	/// </summary>
	public static bool showComboStat;
	public static int textComboState = IDLE;
	/// <summary>
	/// Per-frame shrink step shared by both animation states, of which only x and y are used.
	/// </summary>
	public static Vector3 tmpVector = new Vector3(0,0,1);
	
	public static Transform textCombo;
	public static Transform textCombo2;
	public static GUIText comboGUIText;	
	public static GUIText combo2GUIText;
		
	/// <summary>
	/// Finds both texts by name in the scene. If either object is missing, Find gives null and
	/// these lines throw, and every later member needs the cached references.
	/// </summary>
	public virtual void Awake()
	{		
		textCombo = GameObject.Find("textCombo").transform;
		textCombo2 = GameObject.Find("textCombo2").transform;
		comboGUIText = textCombo.guiText;	
		combo2GUIText = textCombo2.guiText;		
	}
	
	public virtual void Init()
	{
		// Turns Update back on after Clear turned it off.
		enabled = true;

		comboTimer = 0;
		
		currentHit = lastHit = 0;
		
		totalScore = 0;

		lastTotalScore = totalScore;
		
		scoreToReach = 0;

		starsGenerated = 0;
		// No star comes before ComputeDeltaStar sets this stage's step at the end of the fade-in.
		deltaStar = float.MaxValue;
		
		numCombos = 0;
		numEnergy = 0;
		numStars = 0;		
		
		maxHits = 0;
		
		// Puts both texts back at rest size and blanks the counter.
		textCombo.localScale = new Vector3(START_X_SCALE2, START_Y_SCALE2, 1);
		textCombo2.localScale = new Vector3(START_X_SCALE, START_Y_SCALE, 1);		
		comboGUIText.text = string.Empty;		

		showComboStat = false;
		tmpVector = new Vector3(0, 0, 1);
	}	

	public virtual void Update()
	{
		// While paused nothing advances, so a pause neither ends a chain nor moves the animation
		// or the star checks.
		if(LoopHandler.gameInPause)
			return;
		
		float dt = UnityEngine.Time.deltaTime;
				
		// hit >= 1 ? => Check if combo timing isn't out of range
		if(currentHit >= 1)
		{
			// Because ComputeScore zeroes this on each hit, it measures time since the latest hit.
			comboTimer += dt;
			
			if(currentHit != lastHit)
			{
				// Concatenation turns the count into text.
				comboGUIText.text = String.Empty + currentHit;
				lastHit = currentHit;
			}
		
			// The chain has gone more than HIT_MIN_TIME without a hit. For example, three quick
			// hits then 2.1 s of quiet count one combo and lift maxHits to at least 3, while a
			// lone hit only resets the chain.
			if(comboTimer > HIT_MIN_TIME)
			{
				// Count only full combos (2 minimum)
				if(currentHit > 1)
				{	
					numCombos++;
					
					if(currentHit > maxHits)
						maxHits = currentHit;
				}
			
				comboTimer = 0;
				currentHit = lastHit = 0;
				
				// Starts shrinking both texts even if the counter's pop-back from the last hit
				// hasn't finished.
				textComboState = FADE;
			}
		}
		
		// Text combo
		if(showComboStat)
		{
			if(textComboState == SCALE_DOWN)
			{
				// Shrinks one unit per second on each axis.
				tmpVector.x = tmpVector.y = dt;
				
				// A step can pass below rest for one frame, and the next frame's else branch then
				// snaps to the exact value, which the equality check below depends on.
				if(textCombo.localScale.x > START_X_SCALE2)
				{
					textCombo.localScale = new Vector3(textCombo.localScale.x - (tmpVector.x), textCombo.localScale.y, textCombo.localScale.z);
				}
				else textCombo.localScale = new Vector3(START_X_SCALE2, textCombo.localScale.y, textCombo.localScale.z);
				
				if(textCombo.localScale.y > START_Y_SCALE2)
				{
					textCombo.localScale = new Vector3(textCombo.localScale.x, textCombo.localScale.y - (tmpVector.y), textCombo.localScale.z);
				}
				else textCombo.localScale = new Vector3(textCombo.localScale.x, START_Y_SCALE2, textCombo.localScale.z);
				
				if(textCombo.localScale.x == START_X_SCALE2 && textCombo.localScale.y == START_Y_SCALE2)
					textComboState = IDLE;
			}
			else if(textComboState == FADE)
			{
				// Shrinks 0.6 units per second, so textCombo at its 0.45 rest width takes 0.75 s
				// to vanish.
				tmpVector.x = tmpVector.y = dt*0.6f;
				
				// COMBO
				if(textCombo.localScale.x > 0)
				{
					textCombo.localScale = new Vector3(textCombo.localScale.x - (tmpVector.x), textCombo.localScale.y, textCombo.localScale.z);
				}
				else textCombo.localScale = new Vector3(0, textCombo.localScale.y, textCombo.localScale.z);
				
				if(textCombo.localScale.y > 0)
				{
					textCombo.localScale = new Vector3(textCombo.localScale.x, textCombo.localScale.y - (tmpVector.y), textCombo.localScale.z);
				}
				else textCombo.localScale = new Vector3(textCombo.localScale.x, 0, textCombo.localScale.z);		
				
				// COMBO 2
				if(textCombo2.localScale.x > 0)
				{
					textCombo2.localScale = new Vector3(textCombo2.localScale.x - (tmpVector.x), textCombo2.localScale.y, textCombo2.localScale.z);
				}
				else textCombo2.localScale = new Vector3(0, textCombo2.localScale.y, textCombo2.localScale.z);
				
				if(textCombo2.localScale.y > 0)
				{
					textCombo2.localScale = new Vector3(textCombo2.localScale.x, textCombo2.localScale.y - (tmpVector.y), textCombo2.localScale.z);
				}
				else textCombo2.localScale = new Vector3(textCombo2.localScale.x, 0, textCombo2.localScale.z);
							
				// FLUSH	
				if(textCombo.localScale.x == 0 && textCombo.localScale.y == 0 && textCombo2.localScale.x == 0 && textCombo2.localScale.y == 0)
				{
					// All four axes reached exactly zero, which the else branches ensure after an
					// overshoot. The texts are hidden and the animation stops until the next hit
					// turns it on.
					tmpVector.x = tmpVector.y = 0;
					textComboState = IDLE;
					showComboStat = false;
					comboGUIText.enabled = false;
					combo2GUIText.enabled = false;
				}
			}	
		}
		
		lastTotalScore = totalScore;
				
		// Create star ?
		if(totalScore >= deltaStar && starsGenerated < 3)
		{
			// At most one star is flagged per frame. A score jump past several thresholds releases
			// the others on later frames, one per frame, until 3 in all.
			GeneratorHandler.generateStar = true;
			deltaStar += (2*deltaStarBase);
			starsGenerated ++;
		}
	}

	/// <summary>
	/// Stops Update and hides both texts, while scores, counters and text sizes keep their values
	/// until Init.
	/// </summary>
	public virtual void Clear()
	{
		enabled = false;
		
		comboGUIText.enabled = false;
		combo2GUIText.enabled = false;
	}	
	
	// Function computing score
	public static void ComputeScore(int score, bool generateCombo, bool isStar)
	{
		// Each hit is worth its place in the chain times score. With score 10, three hits add 10,
		// 20 and 30, which is 60 in total.
		if(generateCombo)
		{
			comboTimer = 0;
			currentHit ++;
			
			totalScore += currentHit*score;
						
			// Tmp count new energy bonus
			numEnergy++;
			
			// Set text combo
			textCombo.localScale = new Vector3(END_X_SCALE2, textCombo.localScale.y, textCombo.localScale.z);
			// Pops the counter to its large size and sets the label to rest, and Update's
			// SCALE_DOWN then shrinks the counter back.
			textCombo.localScale = new Vector3(textCombo.localScale.x, END_Y_SCALE2, textCombo.localScale.z);
			textCombo2.localScale = new Vector3(START_X_SCALE, textCombo2.localScale.y, textCombo2.localScale.z);
			textCombo2.localScale = new Vector3(textCombo2.localScale.x, START_Y_SCALE, textCombo2.localScale.z);
			
			textComboState = SCALE_DOWN;
			
			// The texts are shown only in the in-game update state. In other states the score and
			// counters still change, but nothing appears.
			if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE)
			{
				showComboStat = true;
				comboGUIText.enabled = true;
				combo2GUIText.enabled = true;
			}
		}
		else
		{
			// Star and plain points both add score unchanged, and a star also counts toward
			// numStars. The combo branch ignores isStar.
			if(isStar)
			{
				totalScore += score;
				
				numStars ++;
			}
			else totalScore += score;
		}
	}
	
	// Compute score to reach
	public static void ComputeScoreToReach(int targetStage)
	{
		// Stages outside 1 to 48 match no branch and leave scoreToReach as it was.
		if(targetStage == 1)
			scoreToReach = STAGE_1_SCORE;
		else if(targetStage == 2)
			scoreToReach = STAGE_2_SCORE;
		else if(targetStage == 3)
			scoreToReach = STAGE_3_SCORE;
		else if(targetStage == 4)
			scoreToReach = STAGE_4_SCORE;	
		else if(targetStage == 5)
			scoreToReach = STAGE_5_SCORE;
		else if(targetStage == 6)
			scoreToReach = STAGE_6_SCORE;
		else if(targetStage == 7)
			scoreToReach = STAGE_7_SCORE;
		else if(targetStage == 8)
			scoreToReach = STAGE_8_SCORE;
		else if(targetStage == 9)
			scoreToReach = STAGE_9_SCORE;
		else if(targetStage == 10)
			scoreToReach = STAGE_10_SCORE;
		else if(targetStage == 11)
			scoreToReach = STAGE_11_SCORE;		
		else if(targetStage == 12)
			scoreToReach = STAGE_12_SCORE;		
		else if(targetStage == 13)
			scoreToReach = STAGE_13_SCORE;		
		else if(targetStage == 14)
			scoreToReach = STAGE_14_SCORE;
		else if(targetStage == 15)
			scoreToReach = STAGE_15_SCORE;
		else if(targetStage == 16)
			scoreToReach = STAGE_16_SCORE;
		else if(targetStage == 17)
			scoreToReach = STAGE_17_SCORE;
		else if(targetStage == 18)
			scoreToReach = STAGE_18_SCORE;
		else if(targetStage == 19)
			scoreToReach = STAGE_19_SCORE;
		else if(targetStage == 20)
			scoreToReach = STAGE_20_SCORE;	
		else if(targetStage == 21)
			scoreToReach = STAGE_21_SCORE;
		else if(targetStage == 22)
			scoreToReach = STAGE_22_SCORE;
		else if(targetStage == 23)
			scoreToReach = STAGE_23_SCORE;
		else if(targetStage == 24)
			scoreToReach = STAGE_24_SCORE;	
		else if(targetStage == 25)
			scoreToReach = STAGE_25_SCORE;
		else if(targetStage == 26)
			scoreToReach = STAGE_26_SCORE;
		else if(targetStage == 27)
			scoreToReach = STAGE_27_SCORE;
		else if(targetStage == 28)
			scoreToReach = STAGE_28_SCORE;	
		else if(targetStage == 29)
			scoreToReach = STAGE_29_SCORE;
		else if(targetStage == 30)
			scoreToReach = STAGE_30_SCORE;
		else if(targetStage == 31)
			scoreToReach = STAGE_31_SCORE;
		else if(targetStage == 32)
			scoreToReach = STAGE_32_SCORE;	
		else if(targetStage == 33)
			scoreToReach = STAGE_33_SCORE;
		else if(targetStage == 34)
			scoreToReach = STAGE_34_SCORE;
		else if(targetStage == 35)
			scoreToReach = STAGE_35_SCORE;
		else if(targetStage == 36)
			scoreToReach = STAGE_36_SCORE;	
		else if(targetStage == 37)
			scoreToReach = STAGE_37_SCORE;
		else if(targetStage == 38)
			scoreToReach = STAGE_38_SCORE;
		else if(targetStage == 39)
			scoreToReach = STAGE_39_SCORE;
		else if(targetStage == 40)
			scoreToReach = STAGE_40_SCORE;	
		else if(targetStage == 41)
			scoreToReach = STAGE_41_SCORE;
		else if(targetStage == 42)
			scoreToReach = STAGE_42_SCORE;
		else if(targetStage == 43)
			scoreToReach = STAGE_43_SCORE;
		else if(targetStage == 44)
			scoreToReach = STAGE_44_SCORE;
		else if(targetStage == 45)
			scoreToReach = STAGE_45_SCORE;
		else if(targetStage == 46)
			scoreToReach = STAGE_46_SCORE;
		else if(targetStage == 47)
			scoreToReach = STAGE_47_SCORE;
		else if(targetStage == 48)
			scoreToReach = STAGE_48_SCORE;
	}	
	
	// Compute new delta star
	public static void ComputeDeltaStar(int targetStage)
	{
		// Integer division drops the remainder before the float is stored, so stage 5 gives 2000/6
		// = 333, not 333.33. Outside 1 to 48, deltaStarBase keeps its previous value.
		if(targetStage == 1)
			deltaStarBase = STAGE_1_SCORE/6;
		else if(targetStage == 2)
			deltaStarBase = STAGE_2_SCORE/6;
		else if(targetStage == 3)
			deltaStarBase = STAGE_3_SCORE/6;
		else if(targetStage == 4)
			deltaStarBase = STAGE_4_SCORE/6;	
		else if(targetStage == 5)
			deltaStarBase = STAGE_5_SCORE/6;
		else if(targetStage == 6)
			deltaStarBase = STAGE_6_SCORE/6;
		else if(targetStage == 7)
			deltaStarBase = STAGE_7_SCORE/6;
		else if(targetStage == 8)
			deltaStarBase = STAGE_8_SCORE/6;
		else if(targetStage == 9)
			deltaStarBase = STAGE_9_SCORE/6;
		else if(targetStage == 10)
			deltaStarBase = STAGE_10_SCORE/6;
		else if(targetStage == 11)
			deltaStarBase = STAGE_11_SCORE/6;		
		else if(targetStage == 12)
			deltaStarBase = STAGE_12_SCORE/6;		
		else if(targetStage == 13)
			deltaStarBase = STAGE_13_SCORE/6;		
		else if(targetStage == 14)
			deltaStarBase = STAGE_14_SCORE/6;
		else if(targetStage == 15)
			deltaStarBase = STAGE_15_SCORE/6;
		else if(targetStage == 16)
			deltaStarBase = STAGE_16_SCORE/6;
		else if(targetStage == 17)
			deltaStarBase = STAGE_17_SCORE/6;
		else if(targetStage == 18)
			deltaStarBase = STAGE_18_SCORE/6;
		else if(targetStage == 19)
			deltaStarBase = STAGE_19_SCORE/6;
		else if(targetStage == 20)
			deltaStarBase = STAGE_20_SCORE/6;	
		else if(targetStage == 21)
			deltaStarBase = STAGE_21_SCORE/6;
		else if(targetStage == 22)
			deltaStarBase = STAGE_22_SCORE/6;
		else if(targetStage == 23)
			deltaStarBase = STAGE_23_SCORE/6;
		else if(targetStage == 24)
			deltaStarBase = STAGE_24_SCORE/6;	
		else if(targetStage == 25)
			deltaStarBase = STAGE_25_SCORE/6;
		else if(targetStage == 26)
			deltaStarBase = STAGE_26_SCORE/6;
		else if(targetStage == 27)
			deltaStarBase = STAGE_27_SCORE/6;
		else if(targetStage == 28)
			deltaStarBase = STAGE_28_SCORE/6;	
		else if(targetStage == 29)
			deltaStarBase = STAGE_29_SCORE/6;
		else if(targetStage == 30)
			deltaStarBase = STAGE_30_SCORE/6;
		else if(targetStage == 31)
			deltaStarBase = STAGE_31_SCORE/6;
		else if(targetStage == 32)
			deltaStarBase = STAGE_32_SCORE/6;	
		else if(targetStage == 33)
			deltaStarBase = STAGE_33_SCORE/6;
		else if(targetStage == 34)
			deltaStarBase = STAGE_34_SCORE/6;
		else if(targetStage == 35)
			deltaStarBase = STAGE_35_SCORE/6;
		else if(targetStage == 36)
			deltaStarBase = STAGE_36_SCORE/6;	
		else if(targetStage == 37)
			deltaStarBase = STAGE_37_SCORE/6;
		else if(targetStage == 38)
			deltaStarBase = STAGE_38_SCORE/6;
		else if(targetStage == 39)
			deltaStarBase = STAGE_39_SCORE/6;
		else if(targetStage == 40)
			deltaStarBase = STAGE_40_SCORE/6;	
		else if(targetStage == 41)
			deltaStarBase = STAGE_41_SCORE/6;
		else if(targetStage == 42)
			deltaStarBase = STAGE_42_SCORE/6;
		else if(targetStage == 43)
			deltaStarBase = STAGE_43_SCORE/6;
		else if(targetStage == 44)
			deltaStarBase = STAGE_44_SCORE/6;
		else if(targetStage == 45)
			deltaStarBase = STAGE_45_SCORE/6;
		else if(targetStage == 46)
			deltaStarBase = STAGE_46_SCORE/6;
		else if(targetStage == 47)
			deltaStarBase = STAGE_47_SCORE/6;
		else if(targetStage == 48)
			deltaStarBase = STAGE_48_SCORE/6;	

		// Sets the first star threshold at one base, which replaces the float.MaxValue left by
		// Init. starsGenerated isn't reset here, because Init does that.
		deltaStar = deltaStarBase;
	}
	
	// Flush last combos result
	public static void FlushCombosStat()
	{
		// Counts the chain still in progress by the same two-hit rule as Update's timeout, without
		// resetting currentHit or comboTimer.
		if(currentHit > 1)
		{	
			numCombos++;
			
			if(currentHit > maxHits)
				maxHits = currentHit;
		}
	}
}
