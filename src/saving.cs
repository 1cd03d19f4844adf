/*
 * Stores save data at persistentDataPath/saves/<saveName>/<fileName> with BinaryFormatter and
 * reads it back, cast to the requested type. Reading goes through a binder that resolves only a
 * fixed set of types, so a file naming any other type fails with a SerializationException. Both
 * methods log and rethrow serialization errors. The save folder must already exist, because
 * File.Create does not create directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class saving
{

    /// <summary>
    /// One formatter is shared by every call, and its binder restricts which types can be read
    /// back.
    /// </summary>
    static BinaryFormatter bf = new BinaryFormatter { Binder = new SaveTypeBinder() };

    public static void SaveData(string saveName, string fileName, object objectToSer)
    {
        using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, "saves", saveName, fileName)))
        {
            try
            {
                bf.Serialize(stream, objectToSer);
                Debug.Log("Data saved!");
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                stream.Close();
            }
        }
    }


    /// <summary>
    /// A missing file makes File.Open throw, which is not caught here; MapManager and mapGeneration
    /// check File.Exists first.
    /// </summary>
    public static T LoadData<T>(string saveName, string fileName)
    {
        using (FileStream stream = File.Open(Path.Combine(Application.persistentDataPath, "saves", saveName, fileName), FileMode.Open))
        {
            try
            {
                return (T)bf.Deserialize(stream);
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                stream.Close();
            }
        }
    }

    // Only the types written by the save system may be read back.
    sealed class SaveTypeBinder : SerializationBinder
    {
        static readonly HashSet<Type> allowedTypes = new HashSet<Type>
        {
            typeof(mapGeneration.dataClass),
            typeof(string),
            typeof(float[]),
            typeof(List<float>),
            typeof(Tuple<List<float>, List<float>, string>),
            typeof(Tuple<List<float>, List<float>, string>[]),
            typeof(List<Tuple<List<float>, List<float>, string>>)
        };

        /// <summary>
        /// Resolves the name without throwing. Unknown types and known types outside the set are
        /// both rejected.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !allowedTypes.Contains(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }
    }

}
