using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.MediaKit;

namespace Game.Tests
{
    public class TextTests : WorldTest
    {
        static readonly Color Red = new Color(1, 0, 0, 1), Green = new Color(0, 1, 0, 1);

        static T Style<T>(Action<T> setup) where T : TextStyleBase
        {
            var s = ScriptableObject.CreateInstance<T>();
            setup(s);
            return s;
        }

        static TextStyleLocalized ForEnglish(params TextStyleBase[] styles) => Style<TextStyleLocalized>(s =>
        {
            s.defaultTextStyles = new TextStyleBase[0];
            s.languageTextStyles = new List<TextStyleLocalized.LanguageTextStyles> { new() { languageCode = LanguageCode.EN, textStyles = styles } };
        });

        static TMP_Text Text(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<TextMeshProUGUI>();
        }

        [Fact]
        public void TitleShowsItsStringInTheLanguagesStyle()
        {
            var font = ScriptableObject.CreateInstance<TMP_FontAsset>();
            var gradient = ScriptableObject.CreateInstance<TMP_ColorGradient>();
            Host.RegisterResource("TextStyles/Title", ForEnglish(
                Style<TextStyleColor>(c => c.color = Red),
                Style<TextStyleFontSize>(f => f.fontSize = 48),
                Style<TextStyleLocalizedFontAsset>(f => f.languageFontAssets = new() { new() { languageCode = LanguageCode.EN, fontAsset = font } }),
                Style<TextStyleSetGradient>(g => Set(g, "_GradientStyle", gradient)),
                Style<TextStyleEnableGradient>(g => Set(g, "_value", true))));
            TMP_Text text = null;
            Host.BuildScene(() =>
            {
                text = Text("Title");
                text.gameObject.AddComponent<TMPLocalize>().textKey = "play";
                text.gameObject.AddComponent<LocalizedTextStyleComponent>().styleName = "Title";
            });

            Assert.Equal("Play", text.text);
            Assert.Equal(Red, text.color);
            Assert.Equal(48f, text.fontSize);
            Assert.Same(font, text.font);
            Assert.Same(gradient, text.colorGradientPreset);
            Assert.True(text.enableVertexGradient);
        }

        [Theory]
        [InlineData("", "continue", "Continue")]        // no sheet named: the Common sheet
        [InlineData("Common", "missing", "missing")]    // key not in the sheet
        [InlineData("Nowhere", "play", "play")]         // no such sheet
        [InlineData("Menu", "play", "Play")]            // the language's own column
        [InlineData("Menu", "empty", "empty")]          // empty string
        [InlineData("German", "play", "play")]          // no column for the language
        public void TextShowsTheStringOrElseTheKey(string sheet, string key, string shown)
        {
            Host.RegisterResource("Localization/Menu", new TextAsset("key\tDE\tEN\r\nplay\tSpielen\tPlay\r\nempty\tLeer\t\r\n"));
            Host.RegisterResource("Localization/German", new TextAsset("key\tDE\nplay\tSpielen\n"));
            var text = Text("Label");
            var loc = text.gameObject.AddComponent<TMPLocalize>();
            loc.sheetTitle = sheet;
            loc.textKey = key;
            loc.OnLanguageSwitch();
            Assert.Equal(shown, text.text);
        }

        [Fact]
        public void TextsRefreshOnEnableAndLanguageSwitch()
        {
            var text = Text("Label");
            var loc = text.gameObject.AddComponent<TMPLocalize>();
            loc.textKey = "play";
            loc.OnLanguageSwitch();
            Assert.Equal("Play", text.text);
            loc.textKey = "continue";
            text.gameObject.SetActive(false);
            text.gameObject.SetActive(true);
            Assert.Equal("Continue", text.text);

            var code = Text("Code");
            code.gameObject.AddComponent<TMPLocalizeCode>();
            Assert.Equal("EN", code.text);
        }

        [Fact]
        public void StyleComponentPicksItsStyleAndTexts()
        {
            Host.RegisterResource("TextStyles/Big", Style<TextStyleFontSize>(f => f.fontSize = 60));
            TMP_Text own = null, child = null, late = null, named = null, missing = null, unwoken = null;
            Host.BuildScene(() =>
            {
                own = Text("Panel");
                child = Text("Child", own.transform);
                var all = own.gameObject.AddComponent<TextStyleComponent>();
                all.applyOnAwake = all.applyToChilds = true;
                all.textStyle = Style<TextStyleColor>(c => c.color = Green);
                all.styleName = "Big";                        // the style field wins over the name
                named = Text("Named");
                var byName = named.gameObject.AddComponent<TextStyleComponent>();
                byName.styleName = "Big";
                byName.applyOnAwake = true;
                missing = Text("Missing");
                var none = missing.gameObject.AddComponent<TextStyleComponent>();
                none.styleName = "None";
                none.applyOnAwake = true;
                unwoken = Text("Unwoken");
                var menu = unwoken.gameObject.AddComponent<TextStyleComponent>();
                menu.applyToChilds = true;
                menu.textStyle = Style<TextStyleColor>(c => c.color = Green);
                menu.ApplyStyle();                        // the context menu, before Awake
            });
            late = Text("Late", own.transform);
            own.GetComponent<TextStyleComponent>().ApplyStyle();

            Assert.Equal(Green, own.color);
            Assert.Equal(Green, child.color);
            Assert.Equal(36f, own.fontSize);
            Assert.NotEqual(Green, late.color);         // texts are gathered once, at Awake
            Assert.Equal(60f, named.fontSize);
            Assert.Equal(36f, missing.fontSize);
            Assert.Equal(Green, unwoken.color);
            Assert.Contains(Host.Logs, l => l.type == LogType.Error && l.message.Contains("TextStyles/None"));
        }

        [Fact]
        public void LocalizedStylesFallBackToTheDefaults()
        {
            var font = ScriptableObject.CreateInstance<TMP_FontAsset>();
            var text = Text("Label");
            var style = Style<TextStyleLocalized>(s =>
            {
                s.languageTextStyles = new();
                s.defaultTextStyles = new TextStyleBase[] { null, Style<TextStyleFontSize>(f => f.fontSize = 20),
                    Style<TextStyleLocalizedFontAsset>(f => { f.defaultFontAsset = font; f.languageFontAssets = new(); }) };
            });
            style.ApplyStyle(text);
            Assert.Equal(20f, text.fontSize);
            Assert.Same(font, text.font);
        }

        [Fact]
        public void FontStyleTakesTheFallbackFontAndItsAtlas()
        {
            var main = ScriptableObject.CreateInstance<TMP_FontAsset>();
            main.atlas = new Texture2D();
            var fallback = ScriptableObject.CreateInstance<TMP_FontAsset>();
            fallback.atlas = new Texture2D();
            Host.RegisterResource("Fonts/Main", fallback);
            var material = new Material();
            var text = Text("Label");

            Style<TextStyleFontAsset>(s => { s.fontAsset = main; s.material = material; s.fallbackFont = "Main"; }).ApplyStyle(text);
            Assert.Same(fallback, text.font);
            Assert.Same(material, text.fontMaterial);
            Assert.Same(fallback.atlas, material.mainTexture);

            Style<TextStyleFontAsset>(s => { s.fontAsset = main; s.material = material; }).ApplyStyle(text);
            Assert.Same(main, text.font);
            Assert.Same(main.atlas, material.mainTexture);

            var other = new Material();
            Style<TextStyleFontAsset>(s => s.material = other).ApplyStyle(text); // no font asset, no fallback
            Assert.Same(other, text.fontMaterial);
        }
    }
}
