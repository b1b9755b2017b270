/*
 * Removes emoji markup from a message body that carries an image marker and HTML-escaped span
 * text, editing the caller's string in place through the ref parameter. Work happens only when
 * both the marker and an escaped opening span are present; otherwise the string comes back
 * unchanged. Inside that branch a fixed run of ordinal Replace calls removes span fragments,
 * per-code emoji class values and their numeric character references, then the marker, then
 * leftover emoji title, class and numbered emoji tokens. Order matters because several patterns
 * only match text that earlier steps left behind or reshaped. Any exception is swallowed.
 */
using System;
using System.Windows.Forms;


namespace QuadeRio
{
    public partial class frmMainControl : Form
    {


        /// <summary>
        /// Nothing is returned; each Replace yields a new string that is assigned back to the ref
        /// parameter, so the caller's variable holds the result of every step that ran.
        /// </summary>
        private void Meta_ExtractMediaFromHTMLString(ref string CurrentExtractMessageBody)
        {
            // On a null body the first IndexOf throws, the empty catch discards it and the
            // caller's variable stays null; any steps finished before an exception remain in the
            // caller's string.
            try
            {




                // A body with the marker but no escaped span leaves through here with the marker
                // still in it, because the marker is only removed inside the inner branch.
                if (CurrentExtractMessageBody.IndexOf("GT_META_IMAGE: ", 0) >= 0)
                {
                    // The test looks for the escaped text, so a body whose span is a real
                    // unescaped tag does not enter.
                    if (CurrentExtractMessageBody.IndexOf("&lt;span ", 0) >= 0)

                    {




                        // The span markup arrives HTML-escaped as &lt;span, not as a real tag, so
                        // it is removed as plain text.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&lt;span ", "");

                        // Each emoji is removed as two separate patterns, the class value and the
                        // character reference. The pattern stops before the closing quote, so
                        // `GT_META_IMAGE: &lt;span class="emoji emoji1f603" title="x"&gt;` becomes
                        // `GT_META_IMAGE: " title="x"&gt;` at this point.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class="  + "\"" + "emoji emoji1f603", "");                    
                        // The title attribute is respaced here; an emoji title is removed further
                        // down in its respaced form.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("title=", "title = ");
                        // Removing the reference apart from its class means the glyph goes even
                        // where it appears without that class, and the class goes even without the
                        // glyph.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f603;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f643", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f643;", "");
                        
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f61b", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f61b;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class="  + "\"" + "emoji emoji1f601", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f601;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f61c", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f61c;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f61d", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f61d;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f925", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f925;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f622", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f622;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f614", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f614;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f612", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f612;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f605", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f605;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f914", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f914;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f637", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f637;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f914", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f914;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f60c", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f60c;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f636", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f636;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f60f", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f60f;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f611", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f611;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f642", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f642;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji261d", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x261d;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f44f", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f44f;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji2764", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x2764;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f389", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f389;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f618", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f618;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f917", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f917;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f609", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f609;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f923", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f923;", "");

                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji emoji1f60d", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x1f60d;", "");

                        // The generic prefix must run after every specific pair: run first, it
                        // would cut `class="emoji` out of `class="emoji emoji1f603` and leave `
                        // emoji1f603`, which no later pattern matches. Codes not listed above lose
                        // only this prefix and keep their ` emojiXXXX` part.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class="  + "\"" + "emoji", "");
                        // These two references are removed wherever they occur in the body, not
                        // only beside an emoji class.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#xfe0f;", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&#x2190;", "");
                        
                        // Nothing later removes `alt =`, so it stays in the output, while an emoji
                        // value after it is cut below: `alt="emoji-57"` ends as `alt ="`.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("alt=", "alt =");
                        // The closing span is removed whole, both escaped brackets included,
                        // whereas the opening fragment removed at the top drops only `&lt;span `
                        // and leaves its trailing `&gt;`.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("&lt;/span&gt;", "");

   
                        // The marker is stripped only after the emoji work and only on this
                        // branch; the trace above then ends as `" title = "x"&gt;`.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("GT_META_IMAGE: ", "");


                        // This matches only the respaced form produced at the top:
                        // `title="emoji-42"` becomes `title = "emoji-42"` and then `-42"`, so the
                        // numbered patterns below no longer see that value.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("title = " + "\"" + "emoji", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("class=" + "\"" + "emoji", "");

                        // Each entry matches as a substring, so it would also cut the front of any
                        // longer code starting with the same digits; "emoji-428 is therefore
                        // removed before "emoji-42, which would leave its 8.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-428", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-42", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-175", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-240", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-304", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-315", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-316", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-317", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-319", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-325", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-454", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-465", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-474", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-489", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-57", "");
                        // This entry includes a space and the closing quote, so it matches only
                        // the exact value `"emoji-68 "` and removes that quote along with it.
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji-68 \"", "");
                        CurrentExtractMessageBody = CurrentExtractMessageBody.Replace("\"emoji- 84", "");



                    }


                
                }
            }



            catch
            {



            }
        }



    }
}
