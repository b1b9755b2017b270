/*
 * Fills the wizard's message pane: the subject, To, From and CC text boxes, a browser or text
 * control for the body, and an attachment list with its placeholder. show_mail takes one of two
 * paths. If saved message file paths are listed, it loads the file at startAt. Otherwise it uses
 * the message a scan stored, and calls itself again through Invoke when it runs off the control's
 * thread. Each header, body and attachment step has its own try, so a failure in one part leaves
 * the others shown. The same startAt indexes both the file list and the grid's rows.
 */
using Aspose.Email;
using Aspose.Email.Mapi;
using System;
using System.IO.Compression;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text.pdf;

namespace QuadeRio
{
	public partial class Wizard : Form
	{
		// Subjects shown so far, saved message files to show instead of a scan, and the
		// message a scan found.
		private System.Collections.ArrayList c0c5f091157d695389a5c586f96d6ef46 = new System.Collections.ArrayList();
		private List<string> c98b2e4072bf92e816bf3560f59625fd1 = new List<string>();
		/// <summary>
		/// Stays null until a scan stores a message; while null, the scan path only hides one
		/// control and shows nothing.
		/// </summary>
		private MailMessage c8c610ec522a3f72fac7709ac41e7a4ac = null;

		// Shows the start of a header field's new text.
		private void feedback(ref TextBox txtField)
		{
			// A zero-length selection at position 0 puts the caret before the first character, and
			// Refresh repaints the box at once instead of waiting for the message loop.
			txtField.Select(0, 0);
			txtField.Refresh();
		}

		private void show_mail(int startAt)
		{
			// A non-empty file list takes priority, and the scanned message is then ignored.
			if (c98b2e4072bf92e816bf3560f59625fd1.Count > 0)
			{
				try
				{
					// If startAt is outside the file list, or the file fails to load, the outer
					// catch clears the header boxes and the attachment list.
					MailMessage mm = MailMessage.Load(c98b2e4072bf92e816bf3560f59625fd1[startAt]);
					MapiMessage msg = MapiMessage.FromMailMessage(mm);
					
					#region Subject
					try
					{
						// Each call appends the subject, so showing the same message twice stores
						// it twice.
						int count = c0c5f091157d695389a5c586f96d6ef46.Add(msg.Subject);
						cd1612d889e2178260f89e019a63df3c2.Text = msg.Subject;
						feedback(ref cd1612d889e2178260f89e019a63df3c2);
					}
					catch { }
					#endregion				
					
					#region To
					try
					{
						cdedee57cbd23f0c01ad54335a949ff02.Text = msg.DisplayTo;
						feedback(ref cdedee57cbd23f0c01ad54335a949ff02);
					}
					catch 
					{ }
					#endregion
					
					#region From
					try
					{
						c549212082254d0e2261356444aa38e42.Text = msg.SenderEmailAddress;
						feedback(ref c549212082254d0e2261356444aa38e42);
					}
					catch
					{ }
					#endregion
					
					#region CC
					try
					{
						cc4928ea68b30d62fb2a61838b1f101c4.Text = msg.DisplayCc;
						feedback(ref cc4928ea68b30d62fb2a61838b1f101c4);
					}
					catch
					{

					}
					#endregion
					
					#region Email Body
					try
					{
						// The row is read before the branch, so a startAt past the grid's last row
						// throws here and skips the whole body step, leaving the previous body on
						// screen.
						DataGridViewRow row = c83c17540ddb1b95956466b935e93fffb.Rows[startAt];

                        // Without a "Custom" column the mail's own HTML is shown; with one, a
                        // summary table is built from the row's cells instead.
                        if (!c83c17540ddb1b95956466b935e93fffb.Columns.Contains("Custom"))
                        {
                            c20a4d892bc78894b2d2179c46576e4b3.Navigate("about:blank");
                            HtmlDocument doc = c20a4d892bc78894b2d2179c46576e4b3.Document.OpenNew(false);
                            // In design mode the browser runs none of the mail's scripts.
                            doc.DomDocument.GetType().InvokeMember("designMode", System.Reflection.BindingFlags.SetProperty, null, doc.DomDocument, new object[] { "On" });
                            c20a4d892bc78894b2d2179c46576e4b3.Document.Write(msg.BodyHtml);
                            c20a4d892bc78894b2d2179c46576e4b3.Refresh();
                            // Visibility follows whether BodyHtml has non-blank text, switching
                            // between the browser and the plain text control.
                            if (msg.BodyHtml.ToString().Trim() != String.Empty) //if empty it will remain the text body
                            {
                                c4c0663968a168117817b3eda805dfafd.Visible = false;
                                c20a4d892bc78894b2d2179c46576e4b3.Visible = true;
                            }

                            else
                            {
                                c4c0663968a168117817b3eda805dfafd.Visible = true;
                                c20a4d892bc78894b2d2179c46576e4b3.Visible = false;
                            }
                        }
						else
						{
							// Cells 1 to 11 go into a two-column table, and cell 0 is not shown.
							// For example, cell 1 holding "1-5" becomes "<b>Range(s):</b> 1-5" in
							// the first cell. A null cell Value throws on ToString, and the catch
							// keeps the old page.
							c4c0663968a168117817b3eda805dfafd.Visible = false;
							StringBuilder sb = new StringBuilder();

							sb.Append("<table    style= \"border: none; width:100%; align:center\">");
							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>Range(s):</b> " + row.Cells[1].Value.ToString());
							sb.Append("</td>");
							sb.Append("<td>");
							sb.Append("<b>Date:</b> " + row.Cells[2].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>Custodian(s):</b> " + row.Cells[3].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>Search Key:</b> " + row.Cells[4].Value.ToString());
							sb.Append("</td>");
							sb.Append("<td>");
							sb.Append("<b>Data Type:</b> " + row.Cells[5].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>From Store:</b> " + row.Cells[6].Value.ToString());
							sb.Append("</td>");
							sb.Append("<td>");
							sb.Append("<b>To Store:</b> " + row.Cells[7].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>From Network Share/Folder:</b> " + row.Cells[8].Value.ToString());
							sb.Append("</td>");
							sb.Append("<td>");
							sb.Append("<b>To Network Share/Folder:</b> " + row.Cells[9].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("<tr>");
							sb.Append("<td>");
							sb.Append("<b>Exist Target Folder:</b> " + row.Cells[10].Value.ToString());
							sb.Append("</td>");
							sb.Append("<td>");
							sb.Append("<b>Finished Time:</b> " + row.Cells[11].Value.ToString());
							sb.Append("</td>");
							sb.Append("</tr>");

							sb.Append("</table>");

							// Design mode is not set on this page, because it only holds text
							// taken from the grid.
							c20a4d892bc78894b2d2179c46576e4b3.Navigate("about:blank");
							HtmlDocument doc = c20a4d892bc78894b2d2179c46576e4b3.Document.OpenNew(false);
							c20a4d892bc78894b2d2179c46576e4b3.Document.Write(sb.ToString());
							c20a4d892bc78894b2d2179c46576e4b3.Refresh();
						}
					}
					catch
					{

					}
					#endregion
					
					#region Attachments
					try
					{
						//List Box Page
						c20b34f98de37282e4baa642fe6dbf835.Items.Clear();
						// A name that fails to add is written to the console, and the loop goes on
						// with the next attachment.
						foreach (MapiAttachment attach in msg.Attachments)
						{
							try
							{
								int count = c20b34f98de37282e4baa642fe6dbf835.Items.Add(attach.LongFileName);
							}
							catch (Exception attach_err)
							{
								Console.WriteLine(attach_err.Message);
							}
						}
						
						// The placeholder and the list swap visibility, so exactly one of them
						// shows.
						if (c20b34f98de37282e4baa642fe6dbf835.Items.Count != 0)
						{
							cf16798650fc313d7f8ea397b51233408.Visible = false;
							c20b34f98de37282e4baa642fe6dbf835.Visible = true;
						}
						else
						{
							cf16798650fc313d7f8ea397b51233408.Visible = true;
							c20b34f98de37282e4baa642fe6dbf835.Visible = false;
						}
						
						// Selecting the first name means the list opens with an item highlighted.
						if (c20b34f98de37282e4baa642fe6dbf835.Items.Count > 0)
							c20b34f98de37282e4baa642fe6dbf835.SelectedIndex = 0;
					}
					catch
					{

					}
					#endregion
				}
				catch // for saved file
				{
					// The file could not be shown, so the previous message's fields are cleared.
					cd1612d889e2178260f89e019a63df3c2.Text = cdedee57cbd23f0c01ad54335a949ff02.Text = c549212082254d0e2261356444aa38e42.Text = cc4928ea68b30d62fb2a61838b1f101c4.Text = string.Empty;
					// Only the headers and attachments are reset; the body and the visibility of
					// the controls keep their last state.
					c20b34f98de37282e4baa642fe6dbf835.Items.Clear();
				}
			}
			
			else
			{
				try
				{
					// InvokeRequired is false on the thread that created the subject box, where
					// the controls can be changed directly.
					if (!cd1612d889e2178260f89e019a63df3c2.InvokeRequired)
					{
						// This control is hidden whether or not a scanned message exists.
						cc0363fec5030c1d336b923222e4c3efa.Visible = false;
						
						if (c8c610ec522a3f72fac7709ac41e7a4ac != null)
						{
							// No file is loaded here; the stored message is converted in memory.
							MapiMessage msg = MapiMessage.FromMailMessage(c8c610ec522a3f72fac7709ac41e7a4ac);
							#region Subject
							try
							{
								int count = c0c5f091157d695389a5c586f96d6ef46.Add(msg.Subject);
								cd1612d889e2178260f89e019a63df3c2.Text = msg.Subject;
								feedback(ref cd1612d889e2178260f89e019a63df3c2);
							}
							catch { }
							
							#endregion

							#region To
							try
							{
								cdedee57cbd23f0c01ad54335a949ff02.Text = msg.DisplayTo;
								feedback(ref cdedee57cbd23f0c01ad54335a949ff02);
							}
							catch
							{ }
							#endregion

							#region From
							try
							{
								c549212082254d0e2261356444aa38e42.Text = msg.SenderEmailAddress;
								feedback(ref c549212082254d0e2261356444aa38e42);
							}
							catch
							{ }
							#endregion

							#region CC
							try
							{
								cc4928ea68b30d62fb2a61838b1f101c4.Text = msg.DisplayCc;
								feedback(ref cc4928ea68b30d62fb2a61838b1f101c4);
							}
							catch
							{

							}
							#endregion

							#region Email Body
							try
							{
								// With a "Custom" column this path leaves the body untouched. A
								// startAt past the last row still throws and skips the body step.
								DataGridViewRow row = c83c17540ddb1b95956466b935e93fffb.Rows[startAt];

								if (!c83c17540ddb1b95956466b935e93fffb.Columns.Contains("Custom"))
								{
									c20a4d892bc78894b2d2179c46576e4b3.Navigate("about:blank");
									HtmlDocument doc = c20a4d892bc78894b2d2179c46576e4b3.Document.OpenNew(false);
									// Suppressing script errors keeps the browser from raising
									// error dialogs for the message's page.
									c20a4d892bc78894b2d2179c46576e4b3.ScriptErrorsSuppressed = true;
									// In design mode the browser runs none of the mail's scripts.
									doc.DomDocument.GetType().InvokeMember("designMode", System.Reflection.BindingFlags.SetProperty, null, doc.DomDocument, new object[] { "On" });

									#region new body parsing

									// Only the first five characters after leading whitespace are
									// tested. For example, "  <HTML><body>" gives "<HTML", which
									// lowercases to "<html", so Body is written. "Hello there"
									// gives "Hello", so BodyHtml is written. A body starting
									// "<!DOCTYPE" does not match.
									string tryFormat = msg.Body.TrimStart();
									tryFormat = tryFormat.Length > 5 ? tryFormat.Substring(0, 5) : tryFormat;
									if (tryFormat.ToLower().Contains("<html"))
										c20a4d892bc78894b2d2179c46576e4b3.Document.Write(msg.Body);
									else 									
										c20a4d892bc78894b2d2179c46576e4b3.Document.Write(msg.BodyHtml);
									c20a4d892bc78894b2d2179c46576e4b3.Refresh();
									// The check uses BodyHtml even when Body was the text written
									// above.
									if (msg.BodyHtml.ToString().Trim() != String.Empty) //if empty it will remain the text body
									{
										c4c0663968a168117817b3eda805dfafd.Visible = false;
										c20a4d892bc78894b2d2179c46576e4b3.Visible = true;
									}

									else
									{
										c4c0663968a168117817b3eda805dfafd.Visible = true;
										c20a4d892bc78894b2d2179c46576e4b3.Visible = false;
									}
									#endregion
								}
							}
							catch
							{ }
							#endregion

							#region Attachments
							try
							{
								//List Box Page
								c20b34f98de37282e4baa642fe6dbf835.Items.Clear();
								foreach (MapiAttachment attach in msg.Attachments)
								{
									try
									{
										int count = c20b34f98de37282e4baa642fe6dbf835.Items.Add(attach.LongFileName);
									}
									catch (Exception attach_err)
									{
										Console.WriteLine(attach_err.Message);
									}
								}

								if (c20b34f98de37282e4baa642fe6dbf835.Items.Count != 0)
								{
									cf16798650fc313d7f8ea397b51233408.Visible = false;
									c20b34f98de37282e4baa642fe6dbf835.Visible = true;
								}
								else
								{
									cf16798650fc313d7f8ea397b51233408.Visible = true;
									c20b34f98de37282e4baa642fe6dbf835.Visible = false;
								}

								if (c20b34f98de37282e4baa642fe6dbf835.Items.Count > 0)
									c20b34f98de37282e4baa642fe6dbf835.SelectedIndex = 0;
							}
							catch
							{ }
							#endregion
						}
					}
					else
					{
						// Invoke blocks until the UI thread runs show_mail with the same startAt.
						// That call takes the file path instead if files were listed by then.
						this.Invoke(new Action<int>(show_mail), startAt);
					}
				}
				catch
				{

				}
			}
		}
	}
}
