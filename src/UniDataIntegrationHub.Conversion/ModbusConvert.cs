/*
 * Converts between raw Modbus coil or register arrays and plain values, in both directions. Reads
 * unwrap a single bool, a single ushort, or a float built from two registers, and divide only the
 * single ushort by the entry's ScaleFactor. Writes first normalize the input to a double (bools
 * pass as they are), multiply it by ScaleFactor, then narrow it to a ushort register value.
 */
using System;
using System.Linq;
using System.Text;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;


namespace UniDataIntegrationHub.Conversion
{
    public  class ModbusConvert : IDataConvert
    {      

        public bool TryToValue(object obj, out object value, DataEntry dataEntry)
        {
            if (TryToValue(obj, out value))
            {
                if (value is ushort valueUshort)
                {
                    // Only single-register values are scaled, e.g. raw 250 with ScaleFactor 10
                    // gives 25; floats and booleans pass unchanged.
                    value = valueUshort / dataEntry.ScaleFactor;
                }
                return true;
            }
            value = null;
            return false;
        }
    
        public bool TryToValue(object obj, out object value)
        {
            if (obj is bool[] bools)
            {
                return TryToBoolean(bools, out value);
            }
            else if(obj is ushort[] ushorts)
            {
                return FromUInt16(ushorts, out value);
            }
            
            value = null;
            return false;
        }

        private bool TryToBoolean(bool[] obj, out object value)
        {
            // Empty or multi-element coil arrays fail.
            if (obj.Length == 1)
            {
                value = obj[0];
                return true;
            }
            value = null;
            return false;
        }

        private bool FromUInt16(ushort[] obj, out object value)
        {
            if (obj.Length == 1)
            {
                value = obj[0];
                return true;
            }
            else if(obj.Length ==2)
            {
                // BitConverter follows machine byte order, so on little-endian hosts the first
                // register supplies the low half of the float.
                var array1 = BitConverter.GetBytes(obj[0]);
                var array2 = BitConverter.GetBytes(obj[1]);
                var array = array1.Concat(array2).ToArray();
                value = BitConverter.ToSingle(array,0);
                return true;
            }
            // Zero or more than two registers fail.
            value = null;
            return false;
        }

        public bool TryFromValue(out object obj, object value, DataEntry dataEntry)
        {
            if (TryFromValue_double(out obj, value))
            {
                // Scaling applies only to numbers; e.g. 2.5 with ScaleFactor 10 becomes 25.0, then
                // narrows to ushort 25.
                if (obj is  double ValueDouble)
                {
                    ValueDouble = ValueDouble*dataEntry.ScaleFactor;
                    return TryFromValue(out obj, ValueDouble);
                }
                // A bool skips scaling and is written as it is.
                return true;

            }
            return false;
        }

        private bool TryFromValue_double(out object obj, object value)
        {
            if (value is bool)
            {
                obj = value;
                return true;
            }
            if (value is double)
            {
                obj = value;
                return true;
            }
            if (value is ushort)
            {
                obj = Convert.ToDouble(value);
                return true;
            }
            if (value is Int64)
            {
                obj =Convert.ToDouble(value);
                return true;
            }
            if (value is Int32)
            {
                obj = Convert.ToDouble(value);
                return true;
            }
            // Parsing uses the current culture; a parse failure is logged and the method returns
            // false.
            if (value is string)
            {
                try
                {
                    obj = Convert.ToDouble(value);
                    return true;
                }
                catch (Exception e)
                {
                    NLog.Log.Error(e);
                }
            }
            obj = null;
            return false;
        }

        /// <summary>
        /// Narrows a value to a register word; unlike the double step, Int64 is not accepted here.
        /// </summary>
        public bool TryFromValue(out object obj, object value)
        {
           
            if (value is bool)
            {
                obj = value;
                return true;
            }
            if (value is double)
            {
                try
                {
                    // Convert rounds to nearest, with halves going to the even value, so 12.5
                    // becomes 12; values outside the ushort range throw, are caught, and end in
                    // false.
                    obj = Convert.ToUInt16(value);
                    return true;
                }
                catch (OverflowException) {}
            }
            if (value is ushort)
            {
                obj = value;
                return true;
            }
            if (value is Int32)
            {
                try
                {
                    obj = Convert.ToUInt16(value);
                    return true;
                }
                catch (OverflowException) {}
            }
            if (value is string)
            {
                try
                {
                    // Any parse or range failure is swallowed and the method returns false.
                    obj = Convert.ToUInt16(value);
                    return true;
                }
                catch (Exception) {}
            }
            obj = null;
            return false;
        }
    }
}
