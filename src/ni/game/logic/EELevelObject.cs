using App.Config;
using Components;
using ni.animation.mesh;
using ni.game.based;
using ni.serialization;
using ni.utils.str;
using Support;
using UnityEngine;

namespace ni.game.logic
{
	/// <summary>
	/// An entity with an animator and a transform of its own.
	/// </summary>
	public class AnimatorEntity : GameObjectDescriptor
	{
		public T get<T>(int index) where T : class
		{
			return getComponent<T>(index);
		}
	}

	/// <summary>
	/// A level of the entity engine: it binds the game objects its file lists ("entities") and
	/// sets the level's speed coefficients ("coefficients"), which are 1 where the file is
	/// silent.
	/// </summary>
	public class EELevelObject : LevelObject
	{
		public static float myWorkerRunSpeedCoeff = 1f;
		public static float myWorkerJobSpeedCoeff = 1f;
		public static float myCharacterRunSpeedCoeff = 1f;
		public static float myCharacterJobSpeedCoeff = 1f;

		public static AnimatorEntity createEntityForAnimator(Str animName, Str sequence, object arg3, SequenceSwitchType switchType)
		{
			AnimatorEntity entity = new AnimatorEntity();
			AnimatorComponent animator = entity.addComponent<AnimatorComponent>((ComponentKey)GameServices.entityEngine.createComponent<AnimatorComponent>());
			animator.myAnimation = animName.String;
			animator.mySequence = sequence.String;
			entity.addComponent<TransformDataComponent>(new ComponentKey(TransformDataComponent.index, new TransformDataComponent(new GameObject(animName.String).transform)));
			GameServices.entityEngine.addEntity(entity);
			return entity;
		}

		/// <summary>
		/// The number shown for a level: extra levels (101 on) count from 1 again.
		/// </summary>
		public static int getLevelTitle(int levelNum)
		{
			return levelNum > 100 ? levelNum - 100 : levelNum;
		}

		public override void load(Str path)
		{
			base.load(path);
			JsonSerializer coefficients = myData.getObject("coefficients") ?? new JsonSerializer();
			myWorkerRunSpeedCoeff = coefficients.getFloat("workerRun", 1f);
			myWorkerJobSpeedCoeff = coefficients.getFloat("workerJob", 1f);
			myCharacterRunSpeedCoeff = coefficients.getFloat("characterRun", 1f);
			myCharacterJobSpeedCoeff = coefficients.getFloat("characterJob", 1f);

			GameObjectDescriptorManager manager = GameServices.gameObjectDescriptorManager;
			JsonSerializer.Array entities = myData.getArray("entities");
			for (int i = 0; entities != null && i < entities.size(); i++)
			{
				GameObjectDescriptor entity = new GameObjectDescriptor();
				entity.unSerialize(entities.getItem(i));
				manager.bind(entity);
				addDestroyHandler(() => manager.unbind(entity));
			}
		}
	}
}
