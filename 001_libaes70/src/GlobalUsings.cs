// The OCA primitive type names, as the files use them as C# types.
global using OcaBoolean = System.Boolean;
global using OcaInt8 = System.SByte;
global using OcaInt16 = System.Int16;
global using OcaInt32 = System.Int32;
global using OcaInt64 = System.Int64;
global using OcaUint8 = System.Byte;
global using OcaUint16 = System.UInt16;
global using OcaUint32 = System.UInt32;
global using OcaUint64 = System.UInt64;
global using OcaFloat32 = System.Single;
global using OcaFloat64 = System.Double;
global using OcaString = System.String;
global using OcaONo = System.UInt32;
global using OcaByte = System.Byte;
