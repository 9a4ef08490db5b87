// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): obscured int/float kept XOR-ed with a
// random key in memory, ObscuredPrefs storing values obscured through PlayerPrefs, and an injection
// detector that reports nothing unless a test calls InjectionDetector.ReportInjection(). Written for
// this project from the game's calls.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscureKeys
    {
        private static readonly System.Random random = new System.Random();

        internal static int Next()
        {
            lock (random)
            {
                return random.Next(1, int.MaxValue);
            }
        }
    }

    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int key;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            key = ObscureKeys.Next();
            hiddenValue = value ^ key;
        }

        private int Value
        {
            get { return hiddenValue ^ key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public bool Equals(ObscuredInt other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private int key;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            key = ObscureKeys.Next();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        private float Value
        {
            get { return BitConverter.Int32BitsToSingle(hiddenValue ^ key); }
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Value;
        }

        public bool Equals(ObscuredFloat other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    // Values go to PlayerPrefs under the same key, as base64 of their UTF-8 bytes XOR-ed with a fixed key.
    public static class ObscuredPrefs
    {
        private static readonly byte[] cryptoKey = Encoding.UTF8.GetBytes("ObscuredPrefsStandIn");

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value))));
        }

        // A stored value that does not decode reads as the default.
        public static string GetString(string key, string defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(PlayerPrefs.GetString(key))));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static byte[] Xor(byte[] data)
        {
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ cryptoKey[i % cryptoKey.Length]);
            }
            return result;
        }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class InjectionDetector
    {
        private static Action detected;

        // A later start replaces the earlier callback.
        public static void StartDetection(Action callback)
        {
            detected = callback;
        }

        // Stand-in only: a test reports injected code; the registered callback runs.
        public static void ReportInjection()
        {
            if (detected != null)
            {
                detected();
            }
        }
    }
}
