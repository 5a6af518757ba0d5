/*
 * A scene that shows a typed settings object loaded from an online settings service. Start
 * configures the web client, builds the settings loader and subscribes to its downloaded event. It
 * then adds a Download button, and a label whose function reads _text on each GUI pass. The text
 * shows the current settings data at startup and is rebuilt whenever a download completes.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Backend;
using Seltalio.Common.HTTP;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class OnlineSettingsTest : ExampleBase {
    public OnlineSettings<Settings> onlineSettings;

    private string _text = "Wait...";

    [UsedImplicitly]
    private void Start() {
        Debug.Log("Start begin");
        WebClient.timeout = 10f;
        WebClient.ClearCache(
            WebClient.ClearCacheFlags.Expired | WebClient.ClearCacheFlags.Old,
            4 * 7 * 24 * 60 * 60f
        );

        SeltalioWebClient.InitWithClientInfo(
            appId: "unity_common",
            appVersion: "1.0",
            platformId: "ios",
            deviceModel: "My Device",
            osId: "ios",
            osVersion: "1.0",
            deviceLanguage: "en",
            deviceCountry: "US",
            deviceTimeZone: 1.0f
        );

        Uri baseUrl = new Uri("https://onlinesettings.example");

        onlineSettings = new OnlineSettings<Settings>(
            baseUrl,
            null,
            null,
            null
        );

        // Subscribed before the Download button exists, so no completed download can be missed.
        onlineSettings.downloaded += OnlineSettingsDownloaded;


        _text = FormatSettingsText("Initial OnlineSettings");
        // Calls DownloadIfExpired, so pressing the button does not force a new fetch.
        AddButton("Download", () => onlineSettings.DownloadIfExpired());
        // The label shows whatever _text holds at the time, so replacing _text in the download
        // handler is all it takes to refresh it.
        AddLabel(UpdateText);

        Debug.Log("Start done");
    }

    private string UpdateText() {
        return _text;
    }

    private string FormatSettingsText(string headline) {
        Settings data = onlineSettings.data;

        StringBuilder sb = new StringBuilder();

        sb.Append(headline).Append(":\n");

        sb.Append("Value of exampleString: ").Append(data.exampleString).Append('\n');
        sb.Append("Value of exampleFloat: ").Append(data.exampleFloat).Append('\n');
        // "U" is the universal full date/time pattern, so the date is shown in UTC.
        sb.Append("Value of exampleDate: ").Append(data.exampleDate.ToString("U")).Append('\n');

        sb.Append("Value of prettyName: ").Append(data.prettyName).Append('\n');

        return sb.ToString();
    }

    private void OnlineSettingsDownloaded() {
        Debug.Log("OnlineSettingsDownloaded");
        // DateTime.Now is appended right after the headline text, with no separator.
        _text = FormatSettingsText("Downloaded OnlineSettings" + DateTime.Now);
    }

    // ReSharper disable InconsistentNaming

    /* Sample format for online settings data:

        {
            "exampleString": "SomeString",
            "exampleFloat": 5.0,
            "exampleDate": "2015-01-18T12:00:00",
            "ugly_ass_property_name":"Nice"
        }
    */
    public class Settings {
        // ReSharper disable UnassignedField.Local
        [JsonProperty]
        public readonly string exampleString = "DefaultValue";
        /// <summary>
        /// With [JsonProperty], Json.NET reads these readonly fields; the initializers give the
        /// values of a Settings built without JSON data.
        /// </summary>
        [JsonProperty]
        public readonly float exampleFloat = 5.0f;
        [JsonProperty]
        public readonly DateTime exampleDate = new DateTime(2015, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The JSON key differs from the field name, so this attribute binds it to prettyName.
        /// </summary>
        [JsonProperty(PropertyName = "ugly_ass_property_name")]
        public readonly string prettyName = "Nice";
        // ReSharper restore UnassignedField.Local
    }
}
