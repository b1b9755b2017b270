/*
 * Scans an mbox file for X-EntityID headers and turns each label found into sub-folder nodes under
 * a tree node, while a status label counts the messages read. BuscarEnMBOX lets the Aspose reader
 * step through the messages, re-reads the raw bytes each one took, and passes cleaned labels
 * through SanitizeFileName and AddSubFolderNode. In fast mode it only reports whether a marker
 * exists. The status helpers hand their work to the form's thread, so the scan can run on a worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;
using Microsoft.Win32;

namespace QuadeRio
{
	public partial class Wizard : Form
	{
		/// <summary>
		/// Returns true once any chunk holds "X-EntityID:". It returns false for a directory, for a
		/// file whose first chunk lacks the marker, or on any failure. During a full scan, treeNode
		/// is kept once in cebafbfdc072bbbbffcbbb3ff3bbf244c.
		/// </summary>
		private bool BuscarEnMBOX(TreeNode treeNode, string fileName, bool fast)
		{
			try
			{
				// Declared here so that the catch below closes it as well.
				FileStream fileStream = null;
				try
				{
					bool result = false;
					long num = 0L;
					int num2 = 0;
					string text = string.Empty;
					// The name after the last backslash is shown in the status label; it stays
					// empty for a path without a backslash.
					int num4 = fileName.LastIndexOf('\\');
					if (num4 != -1)
					{
						text = fileName.Substring(num4 + 1);
					}
					FileAttributes attributes = File.GetAttributes(fileName);
					int num6;
					if ((attributes & FileAttributes.Directory) != FileAttributes.Directory)
					{
						fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
						BinaryReader binaryReader = new BinaryReader(fileStream);
						MboxrdStorageReader mboxrdStorageReader = new MboxrdStorageReader(fileStream, false);
						MailMessage mailMessage = mboxrdStorageReader.ReadNextMessage();
						if (!fast)
						{
							bool flag = false;
							int i = 0;
							while (i < this.cebafbfdc072bbbbffcbbb3ff3bbf244c.Count)
							{
								if (treeNode == this.cebafbfdc072bbbbffcbbb3ff3bbf244c[i])
								{
									flag = true;
									break;
								}
								i++;
							}
							if (!flag)
							{
								this.cebafbfdc072bbbbffcbbb3ff3bbf244c.Add(treeNode);
							}
						}
						while (mailMessage != null)
						{
							// A true ca56fff1b0d253988fec0f3168e1574a8 ends the scan early, and
							// treeNode then stays in the list.
							if (this.ca56fff1b0d253988fec0f3168e1574a8)
							{
								break;
							}
							try
							{
								byte[] array = null;
								// num marks where the last chunk ended. The bytes from there to
								// where the reader has got are read again raw, which leaves the
								// stream back at that position.
								long position = fileStream.Position;
								fileStream.Seek(num, SeekOrigin.Begin);
								int num3 = (int)(position - num);
								array = binaryReader.ReadBytes(num3);
								num = position;
								if (array != null)
								{
									try
									{
										string @string = Encoding.UTF8.GetString(array);
										if (@string.IndexOf("X-EntityID:", 0) != -1)
										{
											result = true;
											if (fast)
											{
												break;
											}
											// Example: a chunk holding X-EntityID: Inbox,Work"
											// with no second quote gives "Inbox,Work" once the
											// marker is removed and the text trimmed. The comma
											// loop then adds Inbox and Work as sub-folder nodes.
											int num5 = @string.IndexOf("X-EntityID:", 0);
											int num7 = @string.IndexOf('"', num5);
											if (num7 != -1)
											{
												string fileName2 = @string.Substring(num5, num7 - num5);
												int num8 = @string.IndexOf('"', num7 + 1);
												string text2 = string.Empty;
												// When a second quote follows, the quoted part is
												// appended only if it holds "value" or "filename",
												// with that word and the quotes removed.
												if (num8 != -1)
												{
													text2 = @string.Substring(num7, num8 - num7);
													if (text2.IndexOf("value", 0) >= 0)
													{
														text2 = text2.Replace("value", "");
														text2 = text2.Replace('"'.ToString(), "");
														fileName2 += text2;
													}
													else if (text2.IndexOf("filename", 0) >= 0)
													{
														text2 = text2.Replace("filename", "");
														text2 = text2.Replace('"'.ToString(), "");
														fileName2 += text2;
													}
												}
												fileName2 = fileName2.Replace("X-EntityID:", "");
												fileName2 = fileName2.Replace("filename*0", "");
												fileName2 = fileName2.Replace("*0*", "");
												fileName2 = fileName2.Replace("*0", "");
												fileName2 = fileName2.Trim();
												this.SanitizeFileName(ref fileName2);
												while ((num6 = fileName2.IndexOf(',', 0)) != -1)
												{
													string fileName3 = fileName2.Substring(0, num6);
													fileName2 = fileName2.Remove(0, num6 + 1);
													this.AddSubFolderNode(treeNode, fileName3);
												}
												this.AddSubFolderNode(treeNode, fileName2);
											}
										} else if (num2 == 0)
										{
											// Only the first chunk can end the scan here, so a
											// file whose first message has no marker is rejected
											// at once.
											fileStream.Close();
											mboxrdStorageReader.Dispose();
											return false;
										}
									}
									catch
									{
									}
								}
								num2++;
								this.SetMessages(num2, text);
							}
							catch
							{
							}
							// The next message is read after the per-message catch; a read that
							// fails twice ends the scan through the catch below.
							try
							{
								mailMessage = mboxrdStorageReader.ReadNextMessage();
							}
							catch
							{
								mailMessage = mboxrdStorageReader.ReadNextMessage();
							}
						}
						this.SetMessages();
						this.DisplayProgress(null, -1);
						fileStream.Close();
						mboxrdStorageReader.Dispose();
						// The node leaves the list only after a full scan that was not stopped.
						if (!this.ca56fff1b0d253988fec0f3168e1574a8 && !fast)
						{
							num6 = 0;
							while (num6 < this.cebafbfdc072bbbbffcbbb3ff3bbf244c.Count)
							{
								if (treeNode == this.cebafbfdc072bbbbffcbbb3ff3bbf244c[num6])
								{
									this.cebafbfdc072bbbbffcbbb3ff3bbf244c.RemoveAt(num6);
									break;
								}
								num6++;
							}
						}
					}
					return result;
				}
				catch
				{
					// Any failure after the file is opened closes the stream, clears the status
					// label and falls through to return false.
					if (fileStream != null)
					{
						fileStream.Close();
					}
					this.SetMessages();
					this.DisplayProgress(null, -1);
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Drops the characters a folder name cannot hold, so a label can name a sub-folder. A '/'
		/// stays: AddNodesToTreeView nests the label at it.
		/// </summary>
		private void SanitizeFileName(ref string fileName)
		{
			foreach (char c in "\\:*?\"<>|\r\n\t")
			{
				fileName = fileName.Replace(c.ToString(), "");
			}
			fileName = fileName.Trim();
		}

		private void AddSubFolderNode(TreeNode treeNode, string fileName)
		{
			this.AddNodesToTreeView(treeNode, fileName);
		}

		/// <summary>
		/// Shows how many messages of the named file have been scanned.
		/// </summary>
		private void SetMessages(int count, string fileName)
		{
			// When called from a thread other than the form's, the update is sent again through
			// Invoke, which waits until it has run on the form's thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new Action<int, string>(this.SetMessages), count, fileName);
				return;
			}
			this.m_ScannedLabel.Text = fileName + ": " + count.ToString();
			this.m_ScannedLabel.Visible = true;
		}

		/// <summary>
		/// Clears and hides the status label when a scan ends or fails, with the same hand-off to
		/// the form's thread.
		/// </summary>
		private void SetMessages()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new Action(this.SetMessages));
				return;
			}
			this.m_ScannedLabel.Text = string.Empty;
			this.m_ScannedLabel.Visible = false;
		}

		/// <summary>
		/// The scan calls this with null and -1 when it finishes.
		/// </summary>
		private void DisplayProgress(string fileName, int count)
		{
			this.UpdateProgress(fileName, count);
		}
	}
}
