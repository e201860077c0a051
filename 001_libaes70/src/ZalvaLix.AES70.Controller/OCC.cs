/*
 * Maps an OCA class-ID path onto a newly constructed controller proxy bound to a device and object
 * number. The path is a sequence of numbers read from the root class down to the most derived
 * class. The single factory method walks the path one element at a time through nested switches.
 * At each level it either returns the class the path ends at or branches on the next element. A
 * wrong first element, an unlisted value or extra trailing elements all end at the final null
 * return instead of throwing, so callers must check the result for null.
 */
namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Stateless holder for the factory; nothing is cached, so each call constructs a new proxy
	/// object.
	/// </summary>
	public static class OCC
	{
		/// <summary>
		/// Returns the proxy whose class matches ClassID exactly, or null. An empty array throws
		/// IndexOutOfRangeException at the first-element check, and a null array throws
		/// NullReferenceException when Length is read. The device and ObjectNumber are handed to
		/// the chosen constructor as received.
		/// </summary>
		public static IRemoteObject CreateObject(ushort[] ClassID, Device device, uint ObjectNumber)
		{
			// At each level the length decides whether the path stops there or whether the next
			// element is read. Every element is indexed only after the length checks guarantee it
			// exists.
			var length = ClassID.Length;
			// Every path must start at root class number 1; any other first element yields null.
			if (ClassID[0] != 1)
				return null;
			// OcaRoot
			if (length == 1)
				return new OcaRoot(device, ObjectNumber);
			// The second element picks the branch: 1 is workers, 2 agents, 3 managers and 4
			// application networks. Any other value falls through to the null return.
			switch (ClassID[1])
			{
				case 1:	// OcaWorker
					if (length == 2)
						return new OcaWorker(device, ObjectNumber);
					// Third element under workers: 1 (actuators) and 2 (sensors) can go deeper,
					// while 3 to 6 are leaf classes accepted only when the path ends at this
					// element.
					switch (ClassID[2])
					{
						case 1:	// OcaActuator
							if (length == 3)
								return new OcaActuator(device, ObjectNumber);
							if (length == 4)
							{
								// Example: {1, 1, 1, 5} has length 4, passes 1, 1, 1 through the
								// outer switches, and its fourth element 5 selects OcaGain.
								switch (ClassID[3])
								{
									case 1:
										return new OcaBasicActuator(device, ObjectNumber);
									case 2:
										return new OcaMute(device, ObjectNumber);
									case 3:
										return new OcaPolarity(device, ObjectNumber);
									case 4:
										return new OcaSwitch(device, ObjectNumber);
									case 5:
										return new OcaGain(device, ObjectNumber);
									case 6:
										return new OcaPanBalance(device, ObjectNumber);
									case 7:
										return new OcaDelay(device, ObjectNumber);
									case 8:
										return new OcaFrequencyActuator(device, ObjectNumber);
									case 9:
										return new OcaFilterClassical(device, ObjectNumber);
									case 10:
										return new OcaFilterParametric(device, ObjectNumber);
									case 11:
										return new OcaFilterPolynomial(device, ObjectNumber);
									case 12:
										return new OcaFilterFIR(device, ObjectNumber);
									case 13:
										return new OcaFilterArbitraryCurve(device, ObjectNumber);
									case 14:
										return new OcaDynamics(device, ObjectNumber);
									case 15:
										return new OcaDynamicsDetector(device, ObjectNumber);
									case 16:
										return new OcaDynamicsCurve(device, ObjectNumber);
									case 17:
										return new OcaSignalGenerator(device, ObjectNumber);
									case 18:
										return new OcaSignalInput(device, ObjectNumber);
									case 19:
										return new OcaSignalOutput(device, ObjectNumber);
									case 20:
										return new OcaTemperatureActuator(device, ObjectNumber);
									case 21:
										return new OcaIdentificationActuator(device, ObjectNumber);
									case 22:
										return new OcaSummingPoint(device, ObjectNumber);
								}
							}
							else if (length == 5)
							{
								// Five-element actuator paths exist only beneath basic actuators
								// (fourth element 1) and delay (fourth element 7). For instance,
								// {1, 1, 1, 7, 1} yields OcaDelayExtended.
								switch (ClassID[3])
								{
									case 1:	// OcaBasicActuator
										switch (ClassID[4])
										{
											case 1:
												return new OcaBooleanActuator(device, ObjectNumber);
											case 2:
												return new OcaInt8Actuator(device, ObjectNumber);
											case 3:
												return new OcaInt16Actuator(device, ObjectNumber);
											case 4:
												return new OcaInt32Actuator(device, ObjectNumber);
											case 5:
												return new OcaInt64Actuator(device, ObjectNumber);
											case 6:
												return new OcaUint8Actuator(device, ObjectNumber);
											case 7:
												return new OcaUint16Actuator(device, ObjectNumber);
											case 8:
												return new OcaUint32Actuator(device, ObjectNumber);
											case 9:
												return new OcaUint64Actuator(device, ObjectNumber);
											case 10:
												return new OcaFloat32Actuator(device, ObjectNumber);
											case 11:
												return new OcaFloat64Actuator(device, ObjectNumber);
											case 12:
												return new OcaStringActuator(device, ObjectNumber);
											case 13:
												return new OcaBitstringActuator(device, ObjectNumber);
										}
										// Breaking here lets an unmatched fifth element fall
										// through the enclosing breaks to the null return.
										break;
									case 7:	// OcaDelay
										if (ClassID[4] == 1)
											return new OcaDelayExtended(device, ObjectNumber);
										break;
								}
							}
							// Reached for actuator paths longer than five elements or with
							// unmatched values, which then end in null.
							break;
						case 2:	// OcaSensor
							if (length == 3)
								return new OcaSensor(device, ObjectNumber);
							if (length == 4)
							{
								switch (ClassID[3])
								{
									case 1:
										return new OcaBasicSensor(device, ObjectNumber);
									case 2:
										return new OcaLevelSensor(device, ObjectNumber);
									case 3:
										return new OcaTimeIntervalSensor(device, ObjectNumber);
									case 4:
										return new OcaFrequencySensor(device, ObjectNumber);
									case 5:
										return new OcaTemperatureSensor(device, ObjectNumber);
									case 6:
										return new OcaIdentificationSensor(device, ObjectNumber);
									case 7:
										return new OcaVoltageSensor(device, ObjectNumber);
									case 8:
										return new OcaCurrentSensor(device, ObjectNumber);
									case 9:
										return new OcaImpedanceSensor(device, ObjectNumber);
									case 10:
										return new OcaGainSensor(device, ObjectNumber);
								}
							}
							else if (length == 5)
							{
								// The sensor subtree mirrors the actuator one: five-element paths
								// exist only under basic sensors (fourth element 1) and level
								// sensors (fourth element 2). A level sensor path with fifth
								// element 1 gives OcaAudioLevelSensor.
								switch (ClassID[3])
								{
									case 1:	// OcaBasicSensor
										switch (ClassID[4])
										{
											case 1:
												return new OcaBooleanSensor(device, ObjectNumber);
											case 2:
												return new OcaInt8Sensor(device, ObjectNumber);
											case 3:
												return new OcaInt16Sensor(device, ObjectNumber);
											case 4:
												return new OcaInt32Sensor(device, ObjectNumber);
											case 5:
												return new OcaInt64Sensor(device, ObjectNumber);
											case 6:
												return new OcaUint8Sensor(device, ObjectNumber);
											case 7:
												return new OcaUint16Sensor(device, ObjectNumber);
											case 8:
												return new OcaUint32Sensor(device, ObjectNumber);
											case 10:
												return new OcaFloat32Sensor(device, ObjectNumber);
											case 11:
												return new OcaFloat64Sensor(device, ObjectNumber);
											case 12:
												return new OcaStringSensor(device, ObjectNumber);
											case 13:
												return new OcaBitstringSensor(device, ObjectNumber);
										}
										break;
									case 2:	// OcaLevelSensor
										if (ClassID[4] == 1)
											return new OcaAudioLevelSensor(device, ObjectNumber);
										break;
								}
							}
							break;
						// Block, block factory, matrix and network signal channel have no deeper
						// entries here, so a longer path such as {1, 1, 3, 1} returns null.
						case 3:	// OcaBlock
							if (length == 3)
								return new OcaBlock(device, ObjectNumber);
							break;
						case 4:	// OcaBlockFactory
							if (length == 3)
								return new OcaBlockFactory(device, ObjectNumber);
							break;
						case 5:	// OcaMatrix
							if (length == 3)
								return new OcaMatrix(device, ObjectNumber);
							break;
						case 6:	// OcaNetworkSignalChannel
							if (length == 3)
								return new OcaNetworkSignalChannel(device, ObjectNumber);
							break;
					}
					break;
				case 2:	// OcaAgent
					if (length == 2)
						return new OcaAgent(device, ObjectNumber);
					// Agent paths allow at most three elements, and the third selects the concrete
					// class. For example, {1, 2, 11} gives OcaStreamConnector, matching the
					// ClassID declared on OcaStreamConnectorBase.
					if (length == 3)
					{
						switch (ClassID[2])
						{
							case 1:
								return new OcaNetwork(device, ObjectNumber);
							case 2:
								return new OcaGrouper(device, ObjectNumber);
							case 3:
								return new OcaRamper(device, ObjectNumber);
							case 4:
								return new OcaNumericObserver(device, ObjectNumber);
							case 5:
								return new OcaLibrary(device, ObjectNumber);
							case 6:
								return new OcaMediaClock(device, ObjectNumber);
							case 7:
								return new OcaPowerSupply(device, ObjectNumber);
							case 8:
								return new OcaEventHandler(device, ObjectNumber);
							case 9:
								return new OcaNumericObserverList(device, ObjectNumber);
							case 10:
								return new OcaStreamNetwork(device, ObjectNumber);
							case 11:
								return new OcaStreamConnector(device, ObjectNumber);
							case 15:
								return new OcaMediaClock3(device, ObjectNumber);
							case 16:
								return new OcaTimeSource(device, ObjectNumber);
							case 17:
								return new OcaPhysicalPosition(device, ObjectNumber);
						}
					}
					break;
				case 3:	// OcaManager
					if (length == 2)
						return new OcaManager(device, ObjectNumber);
					// Manager paths also stop at three elements, with the third element taking one
					// of the listed codes 1 to 13.
					if (length == 3)
					{
						switch (ClassID[2])
						{
							case 1:
								return new OcaDeviceManager(device, ObjectNumber);
							case 2:
								return new OcaSecurityManager(device, ObjectNumber);
							case 3:
								return new OcaFirmwareManager(device, ObjectNumber);
							case 4:
								return new OcaSubscriptionManager(device, ObjectNumber);
							case 5:
								return new OcaPowerManager(device, ObjectNumber);
							case 6:
								return new OcaNetworkManager(device, ObjectNumber);
							case 7:
								return new OcaMediaClockManager(device, ObjectNumber);
							case 8:
								return new OcaLibraryManager(device, ObjectNumber);
							case 9:
								return new OcaAudioProcessingManager(device, ObjectNumber);
							case 10:
								return new OcaDeviceTimeManager(device, ObjectNumber);
							case 11:
								return new OcaTaskManager(device, ObjectNumber);
							case 12:
								return new OcaCodingManager(device, ObjectNumber);
							case 13:
								return new OcaDiagnosticManager(device, ObjectNumber);
						}
					}
					break;
				case 4:	// OcaApplicationNetwork
					if (length == 2)
						return new OcaApplicationNetwork(device, ObjectNumber);
					// Application network paths branch only into control networks (1) and media
					// transport networks (2), again at exactly three elements.
					if (length == 3)
					{
						switch (ClassID[2])
						{
							case 1:
								return new OcaControlNetwork(device, ObjectNumber);
							case 2:
								return new OcaMediaTransportNetwork(device, ObjectNumber);
						}
					}
					break;
			}
			// Shared exit for every path that is unrecognised or longer than the tree allows at
			// its branch.
			return null;
		}
	}
}
