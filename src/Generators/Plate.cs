/*
 * Lays out the course one row at a time. Reset seeds the cursor and places side decorations behind
 * the start. Each Create call that State allows builds one row at the cursor and moves the cursor
 * on. A row holds one or more groups of stacked plates: only the first plate of a group collides
 * and gets a speed, the last plate may carry a trampoline or boost, and decorations go beside
 * every other plate. index drives the difficulty, with bigger stacks from row ten, plus moving
 * narrower plates and occasional drops later on.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Entities;

namespace Telretor.Application.Generators
{
	public class Plate : Components
	{
		[Header("Component settings")]
		public Settings settings;

		/// <summary>
		/// Rows built since Reset; it sets the difficulty and the plate speed.
		/// </summary>
		protected int index;
		/// <summary>
		/// Drop cooldown: a drop sets it to 10, and each row past ten decrements it.
		/// </summary>
		protected int drop;
		protected int decorationsIndex;
		/// <summary>
		/// Flipped after each plate so that decorations appear beside every other plate.
		/// </summary>
		protected bool decorations;

		public override void Reset()
		{
			base.Reset();

			index = 0;

			// The cursor starts below and ahead of the origin, and Create places the first row
			// here.
			position.x = 0;
			position.y = -40;
			position.z = 10;

			// One decoration set is chosen per run, and Create reuses it.
			decorationsIndex = Math.Random(1, 3);

			// Fills nine rows behind the start on both sides. side 0 is the negative-x side, and
			// z = 22 - 28*row runs from -6 at row 1 to -230 at row 9.
			for (int row = 1; row < 10; row++)
			{
				for (int side = 0; side < 2; side++)
				{
					int decorationsCount = Math.Random(settings.decoration.minCount, settings.decoration.maxCount);
					for (int number = 0; number < decorationsCount; number++)
					{
						Node node = null;
						switch (decorationsIndex)
						{
							case 1:
								node = controller.elements.decoration1.Create();
								break;
							case 2:
								node = controller.elements.decoration2.Create();
								break;
							case 3:
								node = controller.elements.decoration3.Create();
								break;
						}
						// Each extra decoration on a side sits space2 further out than space1.
						node.SetPosition(((settings.decoration.space1 + number * settings.decoration.space2) * (side == 0 ? -1 : 1)), -50, 22 - 28 * row);
					}
				}
			}
		}
		public override void Create()
		{
			base.Create();

			int count = 1;
			int elements = 1;

			if (State())
			{
				index++;

				if (index < 10)
                {
					// Early rows hold a single plate or a two-plate stack, and a stack may repeat
					// as several groups.
					count = Math.Random(1, 2);

					switch (count)
					{
						case 1:
							elements = 1;
							break;
						case 2:
							elements = 1;
							elements = Math.Random(1, 3);
							break;
					}
				}
				else
				{
					// From row ten on, a row is one group of three or four plates.
					count = Math.Random(3, 4);
					elements = 1;
				}

				// The first row is always one group of three, and it also gets a trampoline and a
				// boost.
				if (index == 1)
				{
					elements = 1;
					count = 3;
				}

				bool boost = index > 20;

				// Drawn once per row, so every plate in the row moves the same way, distance and
				// period.
				int direction = Math.Random(0, 1);
				float duration = Math.Random(1.0, 2.0);
				int distance = Math.Random(5, 10);
				float range = Math.Random(0.5, 1.0);

				bool falling = false;
                bool multiply = false;
                bool coin = Math.Probably(20);

                if (index > 10)
				{
					// drop-- compares before it decrements. After a drop sets 10, the checks see
					// 10 down to 0, so the twelfth row after that is the first that can fall, with
					// a 10% chance.
					if (drop-- < 0 && Math.Probably(10))
					{
						falling = true;
					}
				}

				for (int group = 0; group < elements; group++)
				{
					// Boost rows use a width of 4 to 6 in place of 6; y and z give the step down
					// and forward per plate.
					Vector3 size = new Vector3((boost ? Math.Random(4, 6) : 6), settings.plate.size.y * 10, settings.plate.size.z * 12);

					for (int step = 0; step < count; step++)
					{
						if (settings.plate.active)
						{
							Entities.Plate plate = (Entities.Plate)controller.elements.plate.Create();
							// Width 6 maps to scale 1 in x, and width 4 to about 0.67.
							plate.SetScale(0.16666666666666666 * size.x, settings.plate.size.y, settings.plate.size.z);
							plate.SetPosition(position.x, position.y, position.z);
							plate.SetIndex(index);

							// The plate slides from the cursor x to distance units left (case 0) or
							// right (case 1) over duration, then back with sine easing, and loops.
							// Targets pass through Math.Range with ±space.x.
							if (boost)
							{
								switch (direction)
								{
									case 0:
										plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
										plate.Sequence(plate.Move(duration, Math.Range(position.x - distance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
										break;
									case 1:
										plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
										plate.Sequence(plate.Move(duration, Math.Range(position.x + distance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
										break;
								}
							}

							// The first plate of a stack carries the colliders and the speed, and
							// larger stacks are faster. For example, count 3 at row 50 gives 55 +
							// 50*0.2 = 65, and the row term stops growing at row 100.
							if (step == 0)
							{
								plate.EnableColliders(count);

								switch (count)
								{
									case 1:
										plate.SetSpeed(35 + Math.Min(index, 100) * 0.3);
										break;
									case 2:
										plate.SetSpeed(45 + Math.Min(index, 100) * 0.3);
										break;
									case 3:
										plate.SetSpeed(55 + Math.Min(index, 100) * 0.2);
										break;
									case 4:
										plate.SetSpeed(60 + Math.Min(index, 100) * 0.2);
										break;
								}
							}
							else
							{
								plate.DisableColliders();
							}

							#region Multiply
							// Coin bonus applies only to four-plate groups, so only from row ten,
							// with the 20% roll made once per row. Once set, multiply blocks
							// trampolines, boosts and single coins for the rest of the row.
							if (count == 4 && coin)
							{
								multiply = true;

                                int plus_half = (step == 0 ? 2 : 0);
                                int minus_half = (step == 0 ? 2 : 0);
								int minus = (step == (count - 1) ? 8 : 0);

                                float offset = Math.Random(-0.2, 0.2);

								// Coins sit 4 apart along the plate: z 4, 8, 12 on the first
								// plate, 0, 4, 8, 12 on middle plates and 0, 4 on the last.
								for (int z = 0; z < (16 - minus_half * 2 - minus); z += 4)
								{
									Node node = controller.elements.coin.Create();
									node.SetParent(plate, false);
									node.SetPosition(offset, 0.5, z + minus_half + plus_half);
									// Dividing by the plate's own scale cancels it, so the coin's
									// size doesn't depend on the plate width.
									node.SetScale((2.0 / (0.16666666666666666 * size.x)), (2.0 / settings.plate.size.y), (2.0 / settings.plate.size.z));
								}
							}
							#endregion

							// Falling rows and coin-bonus rows get no trampoline, boost or single
							// coin.
							if (falling == false && multiply == false)
							{
								// The last plate of a group carries the launch pieces and sets
								// where the next group starts.
								if (step == (count - 1))
								{
									if (index == 1 || Math.Probably(40))
									{
										plate.trampoline.Create(true);
										plate.trampoline.element.SetScaleX(1 / size.x * 2);
										plate.trampoline.element.SetSize(size.x / 2, 1);

										if (boost && Math.Probably(50))
										{
											// The trampoline sits at local z 0 or 15.62. Only the
											// 15.62 placement can add a boost, and only on a
											// stack.
											plate.trampoline.SetPosition(0, 0, 0);
										}
										else
										{
											plate.trampoline.SetPosition(0, 0, 15.62);

											if (count > 1)
											{
												if (index == 1 || Math.Probably(50))
												{
													plate.boost.Create(true);
												}
											}
										}
									}
									else if (Math.Probably(50))
                                    {
										plate.boost.Create(true);
                                    }

									// Shifts the cursor by range times width; for example, width 6
									// with range 0.5 gives 3. The cursor is pushed inward when it
									// is that close to either edge, otherwise it moves to a random
									// side through Math.Range.
									int left = Math.Probably(50) ? -1 : 1;
									if (position.x < -settings.plate.space.x + size.x * (range))
									{
										position.x += size.x * range;
									}
									else if (position.x > settings.plate.space.x - size.x * (range))
									{
										position.x -= size.x * range;
									}
									else position.x = Math.Range(position.x + size.x * (range) * left, -settings.plate.space.x, settings.plate.space.x);
								}
								else
								{
                                    #region Coins
                                    // Applies only from the third plate of a group and never on
                                    // row one. x is a random spot 1.5 in from each edge, divided
                                    // by settings.plate.size.x to give a local offset.
                                    if (index > 1 && step > 1 && Math.Probably(50))
                                    {
                                        Node node = controller.elements.coin.Create();
                                        node.SetParent(plate, false);
                                        node.SetPosition(((Math.Random((-settings.plate.size.x / 2) + 1.5, (settings.plate.size.x / 2) - 1.5) / (settings.plate.size.x))), 0.5, 6);
                                        node.SetScale((2.0 / (0.16666666666666666 * size.x)), (2.0 / settings.plate.size.y), (2.0 / settings.plate.size.z));
                                    }
                                    #endregion
                                }
							}
						}

						#region Decorations
						if (settings.decoration.active)
                        {
							if (decorations)
							{
								// Both sides get a random number of decorations at the cursor,
								// spaced as in Reset.
								for (int side = 0; side < 2; side++)
								{
									int decorationsCount = Math.Random(settings.decoration.minCount, settings.decoration.maxCount);
									for (int number = 0; number < decorationsCount; number++)
									{
										Node node = null;

										switch (decorationsIndex)
										{
											case 1:
												node = controller.elements.decoration1.Create();
												break;
											case 2:
												node = controller.elements.decoration2.Create();
												break;
											case 3:
												node = controller.elements.decoration3.Create();
												break;
										}
										node.SetPosition(((settings.decoration.space1 + number * settings.decoration.space2) * (side == 0 ? -1 : 1)), position.y, position.z);
									}
								}
							}

							// Flips even when no plate was built, so placement alternates plate by
							// plate.
							decorations = !decorations;
						}
                        #endregion

                        // Each plate in a group steps down and forward by its own size, forming a
                        // stair.
                        position.y -= size.y;
						position.z += size.z;
                    }

					position.y -= settings.plate.space.y;
					position.z += settings.plate.space.z;

					// A drop lowers the next group by 100 to 300 units and restarts the cooldown.
					if (falling)
                    {
						position.y -= Math.Random(100.0, 300.0);
						drop = 10;
                    }
				}
			}
		}

		#region Settings
		[Serializable]
		public struct DecorationSettings
		{
			public bool active;
			public int minCount;
			public int maxCount;

			/// <summary>
			/// space1 is the first offset from the centre, and space2 is the step outward for each
			/// further decoration.
			/// </summary>
			public int space1;
			public int space2;
		}
		[Serializable]
		public struct PlateSettings
		{
			public bool active;
			public int minSize;
			public int maxSize;

			/// <summary>
			/// y and z scale each plate and, times 10 and 12, give the cursor step; space.x bounds
			/// lateral moves, and space.y and space.z form the gap between groups.
			/// </summary>
			public Vector3 size;
			public Vector3 space;
		}
		[Serializable]
		public struct Settings
		{
			public PlateSettings plate;
			public DecorationSettings decoration;

		}
        #endregion

    }
}
