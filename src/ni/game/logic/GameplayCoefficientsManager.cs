/*
 * One static dictionary holds every coefficient, keyed by kind, a colon and the role; the getters
 * read it and applyModifier builds on it until reset clears it.
 */
using System.Collections.Generic;
using ni.utils.str;

namespace ni.game.logic
{
	/// <summary>
	/// Per-role gameplay coefficients of four kinds ("speed", "workTime", "cost",
	/// "productionTime"); each is 1 until a modifier multiplies it.
	/// </summary>
	public static class GameplayCoefficientsManager
	{
		private static readonly Dictionary<string, float> myCoefficients = new Dictionary<string, float>();

		public static float getCharacterSpeedCoefficient(Str role)
		{
			return get("speed", role);
		}

		public static float getCharacterWorkTimeCoefficient(Str role)
		{
			return get("workTime", role);
		}

		public static float getCostCoefficient(Str role)
		{
			return get("cost", role);
		}

		public static float getProductionTimeCoefficient(Str role)
		{
			return get("productionTime", role);
		}

		public static void applyModifier(string kind, Str role, float multiplier)
		{
			// Modifiers compound: two of 1.5 on the same kind and role give 1 × 1.5 × 1.5 = 2.25.
			myCoefficients[kind + ":" + role] = get(kind, role) * multiplier;
		}

		public static void reset()
		{
			// A missing key reads as 1, so this returns every coefficient to 1.
			myCoefficients.Clear();
		}

		private static float get(string kind, Str role)
		{
			float value;
			return myCoefficients.TryGetValue(kind + ":" + role, out value) ? value : 1f;
		}
	}
}
