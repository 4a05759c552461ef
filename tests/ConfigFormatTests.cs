/*
 * Checks how config objects are written to bytes and read back in the raksha format. RoundTrip
 * writes a config with ToBytes and reads it back with ProtoInput.FromBytes under a new RakshaRoot,
 * then calls SetDb, after which *_id strings point at the objects they name. Keys reads raw bytes
 * one field header at a time to show which field numbers were written. The tests cover a full
 * GameConfig round trip with subclass fields, links left null without a database, default fields
 * left out, unknown fields skipped, and truncated input rejected.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using raksha;
using Xunit;

namespace Tests
{
    /// <summary>The raksha format as the config layer uses it: write, read back, resolve ids.</summary>
    public class ConfigFormatTests
    {
        /// <summary>
        /// The steps run in a fixed order: write, read back under a new root, then register the
        /// read copy with SetDb. The link assertion in the round-trip test relies on that last
        /// call.
        /// </summary>
        static GameConfig RoundTrip(GameConfig config, out RakshaRoot root)
        {
            root = new RakshaRoot();
            var back = ProtoInput.FromBytes<GameConfig>(config.ToBytes(), root);
            root.SetDb(back);
            return back;
        }

        /// <summary>
        /// Lists field numbers in the order they were written. The loop stops when ReadFieldHeader
        /// returns 0, and Skip moves past each value without knowing its type. A null root is
        /// enough because nothing is linked here.
        /// </summary>
        static List<int> Keys(byte[] bytes)
        {
            var input = new ProtoInput(bytes, null);
            var keys = new List<int>();
            int key;
            while ((key = input.ReadFieldHeader()) != 0)
            {
                keys.Add(key);
                input.Skip();
            }
            return keys;
        }

        [Fact]
        public void GameConfigRoundTripKeepsFieldsResolvesIdsAndSubclasses()
        {
            // The data covers one of each value kind: strings, ints, a float, an unsigned int, an
            // enum list, a nested object with an id link, a subclassed reward, a subclassed action
            // list and a negative amount.
            var config = new GameConfig { version = "7" };
            config.buildings = new[] { new BuildingTemplate { id = "castle", width = 4, height = 3 }, new BuildingTemplate { id = "farm", width = 2, height = 2 } };
            config.troops = new[] { new TroopTemplate { id = "archer" }, new TroopTemplate { id = "knight" } };
            config.abilities = new[] { new AbilityTemplate { id = "fireball", cooldown = 2.5f, maxTargets = 3, targets = new[] { AbilityTargets.Friendly, AbilityTargets.Enemy, AbilityTargets.Self } } };
            config.effects = new[] { new EffectTemplate { id = "burn", abilityOnDestroyEffect = new AbilityOnDestroyEffect { abilities_id = new[] { "fireball" }, bonusManaOnDestruction = 4, useOriginalCaster = false } } };
            config.eventRewards = new[] { new EventReward { id = "win", reward = new CurrencyReward { resource = new Resource { type = ResourceType.Gold, amount = -50 } } } };
            config.actionGroups = new[] { new ActionGroup { id = "intro", actionItems = new[] { new ActionItem { actions = new BaseAction[] { new ActivateUiAction { uiKey = "shop", show = true } } } } } };

            var back = RoundTrip(config, out var root);

            Assert.Equal("7", back.GetVersion());
            Assert.Equal(new[] { "castle", "farm" }, new[] { back.buildings[0].id, back.buildings[1].id });
            Assert.Equal(3, back.GetBuildingById("castle").height);
            Assert.Equal("knight", back.troops[1].id);
            Assert.Equal(2.5f, back.abilities[0].cooldown);
            Assert.Equal(3u, back.abilities[0].maxTargets);
            // An enum list written one field per value reads back whole.
            Assert.Equal(new[] { AbilityTargets.Friendly, AbilityTargets.Enemy, AbilityTargets.Self }, back.abilities[0].targets);

            var onDestroy = back.GetEffectById("burn").abilityOnDestroyEffect;
            Assert.Equal(4u, onDestroy.bonusManaOnDestruction);
            Assert.False(onDestroy.useOriginalCaster);
            // Assert.Same requires the link to be the very ability object in the read config, so
            // the test depends on RoundTrip having called SetDb.
            Assert.Same(back.GetAbilityById("fireball"), Assert.Single(onDestroy.abilities));

            // The reward field is typed by its base class, so IsType checks that the concrete
            // subclass was written and restored.
            var reward = Assert.IsType<CurrencyReward>(back.eventRewards[0].reward);
            Assert.Equal(ResourceType.Gold, reward.resource.type);
            Assert.Equal(-50, reward.resource.amount);

            var action = Assert.IsType<ActivateUiAction>(Assert.Single(back.actionGroups[0].actionItems[0].actions));
            Assert.Equal("shop", action.uiKey);
            Assert.True(action.show);
        }

        [Fact]
        public void LinksStayUnresolvedWithoutADatabase()
        {
            // The root has no database set, so abilities_id is read but the abilities link stays
            // null.
            var effect = ProtoInput.FromBytes<AbilityOnDestroyEffect>(new AbilityOnDestroyEffect { abilities_id = new[] { "fireball" } }.ToBytes(), new RakshaRoot());
            Assert.Null(effect.abilities);
        }

        [Fact]
        public void FieldsAtTheirDefaultAreNotWritten()
        {
            // A fresh effect writes only field 1. Each of the two assignments below adds a field,
            // so false is not useOriginalCaster's default and true is not isNegative's.
            var effect = new AbilityOnDestroyEffect();
            Assert.Equal(new[] { 1 }, Keys(effect.ToBytes()));

            effect.useOriginalCaster = false;
            effect.isNegative = true;
            Assert.Equal(new[] { 1, 4, 5 }, Keys(effect.ToBytes()));
        }

        [Fact]
        public void UnknownFieldsAreSkipped()
        {
            // Known fields 1 and 3 surround unknown fields 96 to 99 of different kinds: a string,
            // a float, a WriteZ long and a nested item list. The reader must skip each one and
            // still reach field 3.
            var output = new ProtoOutput();
            output.Write(1, new[] { "a", "b" });
            output.Write(99, "from a newer writer");
            output.Write(98, 1.5f);
            output.WriteZ(97, -123456789L);
            output.Write(96, new RakshaItem[] { new Resource { amount = 1 } });
            output.Write(3, 7u);

            var effect = ProtoInput.FromBytes<AbilityOnDestroyEffect>(output.ToArray(), null);

            Assert.Equal(new[] { "a", "b" }, effect.abilities_id);
            Assert.Equal(7u, effect.bonusManaOnDestruction);
        }

        [Fact]
        public void TruncatedDataIsRejected()
        {
            // Dropping the last two bytes cuts the final field short, so reading throws
            // FormatException and returns no partial object.
            var bytes = new AbilityOnDestroyEffect { abilities_id = new[] { "fireball" } }.ToBytes();
            Assert.Throws<System.FormatException>(() => ProtoInput.FromBytes<AbilityOnDestroyEffect>(bytes[..^2], null));
        }
    }
}
