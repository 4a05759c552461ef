using System;
using com.torvinex.wolf.config;
using raksha;

/// <summary>Copies of config records that keep their concrete type (a chest reward stays a chest reward).</summary>
public static class RakshaCopyExtensions
{
    public static BaseReward DeepCopy(this BaseReward item)
    {
        if (item == null)
        {
            return null;
        }
        var copy = (BaseReward)Activator.CreateInstance(item.GetType());
        copy.Root = item.Root;
        copy.ReadFields(new ProtoInput(item.ToBytes(), item.Root));
        return copy;
    }
}
