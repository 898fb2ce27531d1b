/*
 * Two classes live here. EventRaisingControl is a hub of private events: for each event it has an
 * add method, a remove method and a raise method (some named On…, others Raise…), and each raise
 * method calls the handlers subscribed at that moment. MultilineTextEditor builds a borderless
 * MultiLineTextBox as its editing control and fetches it back through GetContentControl. It sets
 * wrapping and alignment from the current column in ConfigureControl, loads text with everything
 * selected in PrepareForEdit, and returns the text from GetEditedValue. SetInitialChar starts an
 * edit from one typed character.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class EventRaisingControl : ControlBase
{
    /// <summary>
    /// Each event field stays null until a handler is added, and goes back to null when its last
    /// handler is removed; the raise methods test for that null.
    /// </summary>
    private event MouseEventHandler mouseDown;
    private event MouseEventHandler mouseUp;
    private event MouseEventHandler mouseMove;
    private event EventHandler click;
    private event EventHandler mouseLeave;
    private event KeyEventHandler keyDown;
    private event KeyEventHandler keyUp;
    private event KeyPressEventHandler keyPress;
    private event EventHandler doubleClick;
    private event EventHandler mouseEnter;
    private event CancelEventHandler validating;
    private event EventHandler enter;
    private event CancelEventHandler closing;
    private event EventHandler leave;
    private event PaintHandler paint;
    private event EventHandler resize;
    private event CancelEventHandler confirm;
    private event EventHandler scroll;
    private event EventHandler invalidated;
    private event DragEventHandler dragEnter;
    private event DragEventHandler dragLeave;
    private event EventHandler disposed;
    private event DragEventHandler dragDrop;
    private event GiveFeedbackEventHandler giveFeedback;

    public EventRaisingControl()
    {
    }

    /// <summary>
    /// Adding uses delegate combination, so handlers run in the order they were added, and a
    /// handler added twice runs twice per raise.
    /// </summary>
    public void AddMouseDownHandler(MouseEventHandler handler) {
        mouseDown += handler;
    }

    /// <summary>
    /// Removal takes out the most recently added matching handler; removing one that was never
    /// added leaves the list unchanged.
    /// </summary>
    public void RemoveMouseDownHandler(MouseEventHandler handler) {
        mouseDown -= handler;
    }

    /// <summary>
    /// Without the null check, raising an event with no handlers would throw
    /// NullReferenceException. Handlers run one after another on the caller's thread, and an
    /// exception in one stops the later ones and reaches the caller.
    /// </summary>
    public void OnMouseDown(EventSource sender, MouseEventArgs e) {
        if (mouseDown != null) {
            mouseDown(sender, e);
        }
    }

    public void AddMouseUpHandler(MouseEventHandler handler) {
        mouseUp += handler;
    }

    public void RemoveMouseUpHandler(MouseEventHandler handler) {
        mouseUp -= handler;
    }

    public void OnMouseUp(EventSource sender, MouseEventArgs e) {
        if (mouseUp != null) {
            mouseUp(sender, e);
        }
    }

    public void AddMouseMoveHandler(MouseEventHandler handler) {
        mouseMove += handler;
    }

    public void RemoveMouseMoveHandler(MouseEventHandler handler) {
        mouseMove -= handler;
    }

    public void OnMouseMove(EventSource sender, MouseEventArgs e) {
        if (mouseMove != null) {
            mouseMove(sender, e);
        }
    }

    public void AddClickHandler(EventHandler handler) {
        click += handler;
    }

    public void RemoveClickHandler(EventHandler handler) {
        click -= handler;
    }

    /// <summary>
    /// Click follows the same pattern under the Raise prefix; the prefix differs between events,
    /// but the behaviour is the same.
    /// </summary>
    public void RaiseClick(EventSource sender, EventArgs e) {
        if (click != null) {
            click(sender, e);
        }
    }

    public void AddMouseLeaveHandler(EventHandler handler) {
        mouseLeave += handler;
    }

    public void RemoveMouseLeaveHandler(EventHandler handler) {
        mouseLeave -= handler;
    }

    public void OnMouseLeave(EventSource sender, EventArgs e) {
        if (mouseLeave != null) {
            mouseLeave(sender, e);
        }
    }

    public void AddKeyDownHandler(KeyEventHandler handler) {
        keyDown += handler;
    }

    public void RemoveKeyDownHandler(KeyEventHandler handler) {
        keyDown -= handler;
    }

    public void RaiseKeyDown(EventSource sender, KeyEventArgs e) {
        if (keyDown != null) {
            keyDown(sender, e);
        }
    }

    public void AddKeyUpHandler(KeyEventHandler handler) {
        keyUp += handler;
    }

    public void RemoveKeyUpHandler(KeyEventHandler handler) {
        keyUp -= handler;
    }

    public void RaiseKeyUp(EventSource sender, KeyEventArgs e) {
        if (keyUp != null) {
            keyUp(sender, e);
        }
    }

    public void AddKeyPressHandler(KeyPressEventHandler handler) {
        keyPress += handler;
    }

    public void RemoveKeyPressHandler(KeyPressEventHandler handler) {
        keyPress -= handler;
    }

    public void RaiseKeyPress(EventSource sender, KeyPressEventArgs e) {
        if (keyPress != null) {
            keyPress(sender, e);
        }
    }

    public void AddDoubleClickHandler(EventHandler handler) {
        doubleClick += handler;
    }

    public void RemoveDoubleClickHandler(EventHandler handler) {
        doubleClick -= handler;
    }

    public void OnDoubleClick(EventSource sender, EventArgs e) {
        if (doubleClick != null) {
            doubleClick(sender, e);
        }
    }

    public void AddMouseEnterHandler(EventHandler handler) {
        mouseEnter += handler;
    }

    public void RemoveMouseEnterHandler(EventHandler handler) {
        mouseEnter -= handler;
    }

    public void RaiseMouseEnter(EventSource sender, EventArgs e) {
        if (mouseEnter != null) {
            mouseEnter(sender, e);
        }
    }

    public void AddValidatingHandler(CancelEventHandler handler) {
        validating += handler;
    }

    public void RemoveValidatingHandler(CancelEventHandler handler) {
        validating -= handler;
    }

    /// <summary>
    /// Every handler gets the same CancelEventArgs, so any of them may set Cancel, and a later
    /// handler can undo it. The caller reads e.Cancel after this returns; for example, if the first
    /// handler sets true and the second sets false, the caller sees false.
    /// </summary>
    public void RaiseValidating(EventSource sender, CancelEventArgs e) {
        if (validating != null) {
            validating(sender, e);
        }
    }

    public void AddEnterHandler(EventHandler handler) {
        enter += handler;
    }

    public void RemoveEnterHandler(EventHandler handler) {
        enter -= handler;
    }

    public void RaiseEnter(EventSource sender, EventArgs e) {
        if (enter != null) {
            enter(sender, e);
        }
    }

    public void AddClosingHandler(CancelEventHandler handler) {
        closing += handler;
    }

    public void RemoveClosingHandler(CancelEventHandler handler) {
        closing -= handler;
    }

    /// <summary>
    /// Closing uses the same shared cancel flag as Validating; whether the close goes ahead is up
    /// to the caller, which reads e.Cancel.
    /// </summary>
    public void RaiseClosing(EventSource sender, CancelEventArgs e) {
        if (closing != null) {
            closing(sender, e);
        }
    }

    public void AddLeaveHandler(EventHandler handler) {
        leave += handler;
    }

    public void RemoveLeaveHandler(EventHandler handler) {
        leave -= handler;
    }

    public void RaiseLeave(EventSource sender, EventArgs e) {
        if (leave != null) {
            leave(sender, e);
        }
    }

    public void AddPaintHandler(PaintHandler handler) {
        paint += handler;
    }

    public void RemovePaintHandler(PaintHandler handler) {
        paint -= handler;
    }

    /// <summary>
    /// PaintArgs is passed unchanged to each paint handler, so anything one handler changes in it
    /// is seen by the next.
    /// </summary>
    public void RaisePaint(EventSource sender, PaintArgs e) {
        if (paint != null) {
            paint(sender, e);
        }
    }

    public void AddResizeHandler(EventHandler handler) {
        resize += handler;
    }

    public void RemoveResizeHandler(EventHandler handler) {
        resize -= handler;
    }

    public void RaiseResize(EventSource sender, EventArgs e) {
        if (resize != null) {
            resize(sender, e);
        }
    }

    public void AddConfirmHandler(CancelEventHandler handler) {
        confirm += handler;
    }

    public void RemoveConfirmHandler(CancelEventHandler handler) {
        confirm -= handler;
    }

    /// <summary>
    /// Confirm also relies on the caller reading e.Cancel after the handlers have run.
    /// </summary>
    public void RaiseConfirm(EventSource sender, CancelEventArgs e) {
        if (confirm != null) {
            confirm(sender, e);
        }
    }

    public void AddScrollHandler(EventHandler handler) {
        scroll += handler;
    }

    public void RemoveScrollHandler(EventHandler handler) {
        scroll -= handler;
    }

    public void RaiseScroll(EventSource sender, EventArgs e) {
        if (scroll != null) {
            scroll(sender, e);
        }
    }

    public void AddInvalidatedHandler(EventHandler handler) {
        invalidated += handler;
    }

    public void RemoveInvalidatedHandler(EventHandler handler) {
        invalidated -= handler;
    }

    public void RaiseInvalidated(EventSource sender, EventArgs e) {
        if (invalidated != null) {
            invalidated(sender, e);
        }
    }

    /// <summary>
    /// Returns true for any sender and arguments; neither parameter is read.
    /// </summary>
    public bool IsEventAllowed(EventSource sender, EventArgs e) {
        return true;
    }

    public void AddDragEnterHandler(DragEventHandler handler) {
        dragEnter += handler;
    }

    public void RemoveDragEnterHandler(DragEventHandler handler) {
        dragEnter -= handler;
    }

    public void RaiseDragEnter(EventSource sender, DragEventArgs e) {
        if (dragEnter != null) {
            dragEnter(sender, e);
        }
    }

    public void AddDragLeaveHandler(DragEventHandler handler) {
        dragLeave += handler;
    }

    public void RemoveDragLeaveHandler(DragEventHandler handler) {
        dragLeave -= handler;
    }

    public void RaiseDragLeave(EventSource sender, DragEventArgs e) {
        if (dragLeave != null) {
            dragLeave(sender, e);
        }
    }

    public void AddDisposedHandler(EventHandler handler) {
        disposed += handler;
    }

    public void RemoveDisposedHandler(EventHandler handler) {
        disposed -= handler;
    }

    /// <summary>
    /// Raising Disposed only calls handlers and does not release anything itself.
    /// </summary>
    public void RaiseDisposed(EventSource sender, EventArgs e) {
        if (disposed != null) {
            disposed(sender, e);
        }
    }

    public void AddDragDropHandler(DragEventHandler handler) {
        dragDrop += handler;
    }

    public void RemoveDragDropHandler(DragEventHandler handler) {
        dragDrop -= handler;
    }

    /// <summary>
    /// DragDrop, DragEnter and DragLeave all take DragEventArgs, so handlers can read the dragged
    /// data and set the effect on the shared args.
    /// </summary>
    public void RaiseDragDrop(EventSource sender, DragEventArgs e) {
        if (dragDrop != null) {
            dragDrop(sender, e);
        }
    }

    public void AddGiveFeedbackHandler(GiveFeedbackEventHandler handler) {
        giveFeedback += handler;
    }

    public void RemoveGiveFeedbackHandler(GiveFeedbackEventHandler handler) {
        giveFeedback -= handler;
    }

    /// <summary>
    /// Handlers can change the shared GiveFeedbackEventArgs before the caller reads it back.
    /// </summary>
    public void RaiseGiveFeedback(EventSource sender, GiveFeedbackEventArgs e) {
        if (giveFeedback != null) {
            giveFeedback(sender, e);
        }
    }
}


/// <summary>
/// ToolboxItem(false) keeps this editor out of the designer toolbox.
/// </summary>
[ToolboxItem(false)]
public class MultilineTextEditor : TypeEditorBase
{

    public MultilineTextEditor(Type editedType) : base(editedType)
    {
    }


    /// <summary>
    /// Builds the editor control; EditorControl later casts the content control to
    /// MultiLineTextBox, so this method and that cast must stay in step.
    /// </summary>
    protected override Control CreateEditorControl()
    {

        MultiLineTextBox contentControl = new MultiLineTextBox();

        // No border, so the box fits inside the cell it edits.
        contentControl.BorderStyle = BorderStyle.None;

        // With AutoSize off, the box keeps the size it is given instead of resizing to fit its
        // text.
        contentControl.AutoSize = false;

        // Links the text box back to this editor, so the box can call into it.
        contentControl.SetEditor(this);

        return contentControl;

    }



    /// <summary>
    /// The cast throws InvalidCastException if the content control is not a MultiLineTextBox.
    /// </summary>
    public MultiLineTextBox EditorControl()
    {

        return (MultiLineTextBox)GetContentControl();

    }



    /// <summary>
    /// Called with the event source whose CommandContext column gives the wrap and alignment
    /// settings.
    /// </summary>
    protected override void ConfigureControl(EventSource source, Control contentControl)
    {

        // The base setup runs first, so the settings below override anything it sets on the same
        // properties.
        base.ConfigureControl(source, contentControl);

        MultiLineTextBox textBox = (MultiLineTextBox)contentControl;

        // Wrapping follows the column, so wrapping columns show long text over several lines in
        // the editor.
        textBox.WordWrap = source.CommandContext.GetColumn().WrapsText();

        // AlignmentMapper turns the column's horizontal content alignment into the text box's
        // TextAlign value.
        textBox.TextAlign = AlignmentMapper.ConvertToHorizontalAlignment(source.CommandContext.GetColumn().HorizontalContentAlignment());

        // Start and length of zero put the caret at the start of the text with nothing selected.
        textBox.SelectionStart = 0;

        textBox.SelectionLength = 0;

    }



    /// <summary>
    /// Hands the existing value to the text box through SetText, not by assigning Text.
    /// </summary>
    public override void PrepareForEdit(object editText)
    {

        EditorControl().SetText(editText);

        // With all text selected, the first key the user types replaces the old value.
        EditorControl().SelectAll();

    }



    /// <summary>
    /// Returns whatever GetText gives back, so the value read here matches the form PrepareForEdit
    /// passed to SetText.
    /// </summary>
    public override object GetEditedValue()
    {

        return EditorControl().GetText();

    }



    /// <summary>
    /// Starts an edit from a single keystroke instead of from an existing value.
    /// </summary>
    protected override void SetInitialChar(char typedValue)
    {

        // Any previous text is replaced, so the box holds just the typed character.
        EditorControl().Text = typedValue.ToString();

        if (EditorControl().Text != null)
        {

            // The caret goes after that character (position 1 for one char), so the next keys add
            // to it instead of replacing it.
            EditorControl().SelectionStart = EditorControl().Text.Length;

        }

    }

}
