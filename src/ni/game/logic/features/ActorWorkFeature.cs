using System;
using System.Collections.Generic;
using App.Config;
using Core;
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;
using Support;

namespace ni.game.logic.features
{
	/// <summary>
	/// Work an actor does for a cost; what it brings back is its returned-to-base feature. The cost
	/// filter, when set, has the last word on the cost.
	/// </summary>
	public class ActorWorkFeature : FeatureBase
	{
		public Func<List<CalcVarBase>, List<CalcVarBase>> myCostFilterDelegate;
		private readonly List<CalcVarBase> myCosts = new List<CalcVarBase>();
		private FeatureBase myReturnedToBaseFeature;

		public FeatureBase getReturnedToBaseFeature()
		{
			return myReturnedToBaseFeature;
		}

		public List<CalcVarBase> getCosts()
		{
			return myCostFilterDelegate == null ? myCosts : myCostFilterDelegate(myCosts);
		}

		/// <summary>
		/// Pays the costs from the level's variables, then runs the returned-to-base feature.
		/// </summary>
		public override void run()
		{
			foreach (CalcVarBase cost in getCosts())
			{
				GameServices.logicManager.getVariable(cost.getName()).inc(-cost.getValue());
			}
			if (myReturnedToBaseFeature != null)
			{
				myReturnedToBaseFeature.run();
			}
		}

		public override void unSerialize(JsonSerializer serializer)
		{
			base.unSerialize(serializer);
			JsonSerializer.Array costs = serializer.getArray("costs");
			for (int i = 0; costs != null && i < costs.size(); i++)
			{
				myCosts.Add(CalcVarBase.createFromStringValue(costs.getItem(i).getStr("name"), costs.getItem(i).getString("value")));
			}
			JsonSerializer returned = serializer.getObject("returnedToBase");
			if (returned != null)
			{
				myReturnedToBaseFeature = FeatureFabric.createFeature(SystemStrings.str_returnedToBase);
				myReturnedToBaseFeature.unSerialize(returned);
			}
		}
	}

	/// <summary>
	/// What an actor brings back to its base, shown in the info popup under its title unless
	/// hidden there.
	/// </summary>
	public class ReturnToBaseFeature : FeatureBase
	{
		public bool HideInPopup;
		private string myPresentationName;

		public string getPresentationName()
		{
			return myPresentationName;
		}

		public override void unSerialize(JsonSerializer serializer)
		{
			base.unSerialize(serializer);
			HideInPopup = serializer.getBool("hideInPopup");
			myPresentationName = serializer.getString("title");
		}
	}

	/// <summary>
	/// The base that actors of a role work from.
	/// </summary>
	public class WorkerBaseFeature : FeatureBase
	{
		/// <summary>
		/// The last path shown as blocked, from the entity to its base.
		/// </summary>
		public static List<EntityBase> myImpassablePath;

		private Str myRole = Str.Empty;

		public override void unSerialize(JsonSerializer serializer)
		{
			base.unSerialize(serializer);
			myRole = serializer.getStr("role");
		}

		/// <summary>
		/// The way from the entity to the base of the actors of the role: the entity, then the
		/// base; just the entity when no base is found.
		/// </summary>
		public static List<EntityBase> findPathTo(EntityBase entity, out WorkerBaseFeature baseFeature, Str role)
		{
			List<EntityBase> path = new List<EntityBase> { entity };
			baseFeature = null;
			foreach (GameObjectDescriptor candidate in GameServices.gameObjectDescriptorManager.getEntities())
			{
				foreach (FeatureBase feature in candidate.getFeatures())
				{
					WorkerBaseFeature workerBase = feature as WorkerBaseFeature;
					if (workerBase != null && workerBase.myRole == role)
					{
						baseFeature = workerBase;
						path.Add(candidate);
						return path;
					}
				}
			}
			return path;
		}

		public static void showImpassablePath(List<EntityBase> path, WorkerBaseFeature baseFeature)
		{
			myImpassablePath = path;
		}
	}
}
