// Menu of the JavaMenu control: a header linkN opens or closes its children linkN_C.
function JS(el) {
    $('#' + el.id + '_C').toggle();
}
